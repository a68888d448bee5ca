/*
 * A DataGridView with double buffering switched on to reduce repaint flicker.
 */
using System.Windows.Forms;

namespace SchemaRegister
{
    class jsDataGridView: DataGridView 
    {
        #region Initializer

        public jsDataGridView() 
        {
            this.DoubleBuffered = true;
        }

        #endregion
    }
}
