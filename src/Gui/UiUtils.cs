using System.Drawing;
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
    }
}
