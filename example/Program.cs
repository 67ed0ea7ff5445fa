/*
 * Shows a form holding one ColorEditEx and runs its message loop until the form closes.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

static class Program
{
    static void Main()
    {
        Form form = new Form();
        ColorEditEx edit = new ColorEditEx();
        edit.SetBounds(20, 20, 120, 24);
        form.Controls.Add(edit);
        Application.Run(form);
    }
}
