/*
 * Starts the program by running the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace GazDynam
{
	static class Program
	{
		//точка входа: главное окно программы
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
