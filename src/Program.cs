/*
 * Runs an OfficeForm on the STA main thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace MEdiaSpaceOffice
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new OfficeForm());
        }
    }
}
