namespace LORMETRO.Widgets.Table
{
    /// <summary>
    /// A text column of a Table; idx is its position.
    /// </summary>
    public class Column
    {
        public int idx;
        public string title;
    }
}
