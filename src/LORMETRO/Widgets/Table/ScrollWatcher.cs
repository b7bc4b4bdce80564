/*
 * Tracks whether the user is dragging the table's body and drops the table's input-cell focus
 * whenever a drag begins or either body scrollbar changes value. initialize stores the table, and
 * the scrollbar listeners are attached only if the table is already set when Start or OnEnable
 * runs. OnDisable detaches them again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace LORMETRO.Widgets.Table
{
    public class ScrollWatcher : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
    {
        public Table table
        {
            get;
            private set;
        }

        private bool _isDragging = false;

        /// <summary>
        /// True from OnBeginDrag until the matching OnEndDrag, and false otherwise.
        /// </summary>
        public bool isDragging
        {
            get { return _isDragging; }
        }

        private void Start()
        {
            if (table != null)
            {
                table.bodyScroller.verticalScrollbar.onValueChanged.AddListener(onScrollerValueChanged);
                table.bodyScroller.horizontalScrollbar.onValueChanged.AddListener(onScrollerValueChanged);
            }
        }

        private void OnEnable()
        {
            if (table != null)
            {
                table.bodyScroller.verticalScrollbar.onValueChanged.AddListener(onScrollerValueChanged);
                table.bodyScroller.horizontalScrollbar.onValueChanged.AddListener(onScrollerValueChanged);
            }
        }

        private void OnDisable()
        {
            if (table != null)
            {
                table.bodyScroller.verticalScrollbar.onValueChanged.RemoveListener(onScrollerValueChanged);
                table.bodyScroller.horizontalScrollbar.onValueChanged.RemoveListener(onScrollerValueChanged);
            }
        }

        /// <summary>
        /// Uses table without a null check, so initialize must have run before the first drag
        /// reaches this handler.
        /// </summary>
        public void OnBeginDrag(PointerEventData data)
        {
            _isDragging = true;

            if (table.inputCell != null)
            {
                table.inputCell.removeFocus(false);
            }
        }

        public void OnEndDrag(PointerEventData data)
        {
            _isDragging = false;
        }

        /// <summary>
        /// Stores the reference only and returns true in every case. Listeners are hooked up later,
        /// by Start or OnEnable.
        /// </summary>
        public bool initialize(Table table)
        {
            this.table = table;
            return true;
        }

        /// <summary>
        /// The new scrollbar value is ignored: any movement on either axis removes focus from the
        /// input cell.
        /// </summary>
        private void onScrollerValueChanged(float f)
        {
            if (table.inputCell != null)
            {
                table.inputCell.removeFocus(false);
            }
        }
    }
}
