using System.Collections.Generic;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    /// <summary>
    /// A table row whose cells are looked up by column name. Reading a column that was never set
    /// throws KeyNotFoundException.
    /// </summary>
    public class ExcellentRowModel
    {
        private readonly Dictionary<string, ExcellentModel> _cells = new Dictionary<string, ExcellentModel>();

        public ExcellentModel this[string column]
        {
            get { return _cells[column]; }
            set { _cells[column] = value; }
        }
    }
}
