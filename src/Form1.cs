using System.Windows.Forms;

namespace MediaResCatcher2018
{
    /// <summary>
    /// The main window. Creating it starts the storage worker, so Runtime.storage is set from
    /// the moment the window exists.
    /// </summary>
    public class Form1 : Form
    {
        public static Catcher Catcher = new Catcher();

        public Form1()
        {
            Runtime.storage = new Storage();
            Runtime.storage.Start();
        }
    }
}
