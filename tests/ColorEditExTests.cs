/*
 * Tests ColorEditEx through its popup on a shown form: the popup's size and selection mark,
 * picking a cell, clearing with the first button, keyboard handling, and the dialog behind the
 * third button. xUnit builds a new instance for each test, so each test gets a fresh form with the
 * popup already opened once. The tests find the popup's controls by position: index 0 is the
 * clearing button, 1 the color cells and 2 the dialog button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using Xunit;

public class ColorEditExTests
{
    private Form form = new Form();
    private ColorEditEx edit = new ColorEditEx();
    private PopupColorEditFormEx popup;

    public ColorEditExTests()
    {
        form.Controls.Add(edit);
        // The form must be shown first, because the popup is shown with the edit's form as its
        // owner, and that is how OwnedForms[0] finds it.
        form.Show();
        edit.ShowPopup();
        popup = (PopupColorEditFormEx)form.OwnedForms[0];
    }

    private ColorCellsControl Cells { get { return (ColorCellsControl)popup.Controls[1]; } }

    [Fact]
    public void StartsWithNoColorAndOpensSizedPopupMarkingTheColor()
    {
        Assert.Equal(Color.Empty, edit.EditValue);
        // With 24-pixel cells, BestSize is 192 by 144, so the popup must measure 192 by 224.
        Assert.Equal(ColorCellsControlViewInfo.BestSize + new Size(0, 80), popup.ClientSize);
        Assert.Equal(-1, Cells.SelectedIndex);
        edit.EditValue = Color.Black;
        edit.ShowPopup();
        Assert.Equal(Color.Black.ToArgb(), Cells.Colors[Cells.SelectedIndex].ToArgb());
    }

    [Fact]
    public void PickingACellSetsItsColorAndNoColorClearsItBothClosing()
    {
        MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
        // MouseEventArgs takes x before y, so this clicks at x 1, y 30: row 30/24 = 1, column 0,
        // which is cell 1*8+0 = 8.
        click.Invoke(Cells, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 30, 0) });
        Assert.Equal(Cells.Colors[8], edit.EditValue);
        Assert.False(popup.Visible);
        edit.ShowPopup();
        ((Button)popup.Controls[0]).PerformClick();
        Assert.Equal(Color.Empty, edit.EditValue);
        Assert.False(popup.Visible);
    }

    [Fact]
    public void TabStaysInsideAndEscapeClosesKeepingTheValue()
    {
        edit.EditValue = Color.Red;
        edit.ShowPopup();
        KeyEventArgs tab = new KeyEventArgs(Keys.Tab);
        popup.ProcessKeyDown(tab);
        Assert.True(tab.Handled);
        Assert.True(popup.Visible);
        popup.ProcessKeyDown(new KeyEventArgs(Keys.Escape));
        Assert.Equal(Color.Red, edit.EditValue);
        Assert.False(popup.Visible);
    }

    [Fact]
    public void MoreColorsKeepsThePopupOpenWhileItsDialogIsUpAndTakesItsColor()
    {
        Point outside = new Point(-1, -1);
        Assert.False(popup.AllowMouseClick(null, outside));
        bool during = false;
        // A Windows Forms timer ticks only inside a running message loop, here the modal dialog's,
        // so the tick checks the popup while the dialog is up and then closes the last opened
        // form, taken to be the dialog.
        Timer timer = new Timer();
        timer.Tick += delegate
        {
            timer.Stop();
            during = popup.Visible && popup.AllowMouseClick(null, outside) && popup.FormContainsFocus;
            Application.OpenForms[Application.OpenForms.Count - 1].DialogResult = DialogResult.OK;
        };
        timer.Start();
        ((Button)popup.Controls[2]).PerformClick();
        Assert.True(during);
        Assert.False(popup.Visible);
        // The dialog shows the empty color as black.
        Assert.Equal(Color.Black.ToArgb(), edit.Color.ToArgb());
    }
}
