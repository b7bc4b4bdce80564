using UnityEngine;

namespace LORMETRO.Widgets.Table
{
    /// <summary>
    /// A rendered cell of a Table; a clicked one is the table's inputCell.
    /// </summary>
    public class Cell : MonoBehaviour
    {
        public Table table;

        public void removeFocus(bool notify)
        {
            if (table.inputCell == this)
            {
                table.inputCell = null;
            }
        }
    }
}
