using System;
using System.Windows.Forms;

namespace SchemaRegister
{
    /// <summary>
    /// Windows Forms requires STAThread for clipboard, common dialogs and COM-based controls.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
