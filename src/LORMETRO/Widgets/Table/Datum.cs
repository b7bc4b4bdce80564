using System.Collections.Generic;

namespace LORMETRO.Widgets.Table
{
    /// <summary>
    /// A row of a Table: one string element per column.
    /// </summary>
    public class Datum
    {
        public class Text
        {
            public string value = string.Empty;
        }

        public string id;
        public List<string> elements = new List<string>();
        public Text extraText = new Text();

        public static Datum Body(string initialId)
        {
            return new Datum { id = initialId };
        }
    }
}
