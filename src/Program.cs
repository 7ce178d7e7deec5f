/*
 * Runs the application by starting the Windows Forms message loop on a new Form1 window.
 */
using System;
using System.Windows.Forms;

namespace MediaResCatcher2018
{
    /// <summary>
    /// The program's start.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
