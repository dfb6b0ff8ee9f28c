using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MobileWallet.Gui
{
    public static class UiUtils
    {
        // Selects the row under the stylus when the user has
        // tap and held.
        public static void SelectGridRowUnderStylus(DataGrid grid)
        {
            // MousePosition is in screen coordinates; HitTest needs client coordinates of the
            // grid.
            Point p = grid.PointToClient(Control.MousePosition);
            DataGrid.HitTestInfo ht = grid.HitTest(p.X, p.Y);
            // Row is -1 when the tap falls outside data rows, such as headers or empty space.
            if (ht.Row > -1)
            {
                // Clears the old highlight first so only one row appears selected after moving the
                // current row.
                grid.UnSelect(grid.CurrentRowIndex);
                grid.Select(ht.Row);
                grid.CurrentRowIndex = ht.Row;
            }
        }

        // Binds the grid's binding source to a new list. Once shown, Mono's DataGrid fails when its
        // list grows from empty under it, and keeps an edit box with the old text over the current
        // cell, so the grid lets go of the list while it is swapped and takes the new one afresh.
        public static void SwapGridList(DataGrid grid, BindingSource bindingSource, object list)
        {
            bool rebindGrid = grid.IsHandleCreated;
            if (rebindGrid)
                grid.DataSource = null;

            bindingSource.DataSource = list;

            if (rebindGrid)
                grid.DataSource = bindingSource;
        }

        // Parses the text of a bound amount box as the handheld's binding does. While the text does
        // not parse yet (a lone "-" as a negative amount is typed, an empty box), the handheld
        // leaves it in the box and keeps the value; Mono's binding would throw, so the value the
        // object holds is handed back instead.
        public static void ParseAmount(object sender, ConvertEventArgs e)
        {
            float amount;
            if (float.TryParse(e.Value as string, NumberStyles.Any, CultureInfo.CurrentCulture, out amount))
            {
                e.Value = amount;
            }
            else
            {
                Binding binding = (Binding)sender;
                object current = binding.BindingManagerBase.Current;
                e.Value = TypeDescriptor.GetProperties(current)[binding.BindingMemberInfo.BindingField].GetValue(current);
            }
        }
    }
}
