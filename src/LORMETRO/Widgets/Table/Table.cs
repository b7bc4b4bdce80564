/*
 * Callers reset the table, add text columns, call initialize with the selection callback and the
 * sprite map, fill data, then call startRenderEngine; Update needs initialize first, since every
 * cell uses the scroller and the map. shownRows is the only record of what is on screen: Update
 * adds cells for rows past it and moves it on, and reset destroys every cell and sets it back. A
 * clicked data cell becomes inputCell, and its row and column go to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORMETRO.Widgets.Table
{
    /// <summary>
    /// Once startRenderEngine is called, each frame shows the header and every row of data not yet
    /// shown, one child object per column: a Text, or an Image where the element is a sprite key.
    /// </summary>
    public class Table : MonoBehaviour
    {
        public List<Datum> data = new List<Datum>();
        public Cell inputCell;
        public ScrollRect bodyScroller;

        private List<Column> columns = new List<Column>();
        private List<GameObject> cells = new List<GameObject>();
        private Action<Datum, Column> onSelected;
        private Dictionary<string, Sprite> sprites;
        private bool rendering;
        private int shownRows = -1;     // -1 until the header is shown

        /// <summary>
        /// rendering stays on, so add the columns again before the next frame; with no columns,
        /// that frame sets shownRows to 0 and the header is never drawn.
        /// </summary>
        public void reset()
        {
            columns.Clear();
            data.Clear();
            inputCell = null;
            shownRows = -1;
            foreach (GameObject cell in cells)
            {
                Destroy(cell);
            }
            cells.Clear();
        }

        public void addTextColumn(string title, string subtitle = null)
        {
            columns.Add(new Column { idx = columns.Count, title = title });
        }

        public void initialize(Action<Datum, Column> onSelected, Dictionary<string, Sprite> sprites, bool isMultiSelect = false)
        {
            this.onSelected = onSelected;
            this.sprites = sprites;
            // A scroller set in the inspector is kept; otherwise one is made, with two scrollbars
            // and a ScrollWatcher tied to this table, and later calls keep it.
            if (bodyScroller == null)
            {
                bodyScroller = new GameObject("body").AddComponent<ScrollRect>();
                bodyScroller.verticalScrollbar = new GameObject("vscroll").AddComponent<Scrollbar>();
                bodyScroller.horizontalScrollbar = new GameObject("hscroll").AddComponent<Scrollbar>();
                bodyScroller.gameObject.AddComponent<ScrollWatcher>().initialize(this);
            }
        }

        public void startRenderEngine()
        {
            rendering = true;
        }

        private void Update()
        {
            if (!rendering)
            {
                return;
            }
            if (shownRows < 0)
            {
                foreach (Column column in columns)
                {
                    addCell("head" + column.idx, column.title, null, column);
                }
                shownRows = 0;
            }
            // Rows changed after they are shown are not redrawn. Three rows give r0 to r2; two
            // rows appended later give r3 and r4 on the next frame.
            for (; shownRows < data.Count; shownRows++)
            {
                foreach (Column column in columns)
                {
                    List<string> elements = data[shownRows].elements;
                    // A row with fewer elements than columns gets an empty element for each
                    // missing cell.
                    addCell("r" + shownRows + "c" + column.idx, column.idx < elements.Count ? elements[column.idx] : "", data[shownRows], column);
                }
            }
        }

        private void addCell(string name, string element, Datum row, Column column)
        {
            GameObject cell = new GameObject(name);
            cell.transform.SetParent(bodyScroller.transform, false);
            if (sprites.ContainsKey(element))
            {
                cell.AddComponent<Image>().sprite = sprites[element];
            }
            else
            {
                cell.AddComponent<Text>().text = element;
            }
            Cell c = cell.AddComponent<Cell>();
            c.table = this;
            if (row != null)
            {
                // Header cells have no row, so they get no Button and cannot be selected.
                cell.AddComponent<Button>().onClick.AddListener(() =>
                {
                    inputCell = c;
                    onSelected(row, column);
                });
            }
            cells.Add(cell);
        }
    }
}
