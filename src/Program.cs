using System;
using System.Windows.Forms;

namespace SB3Utility
{
	static class Program
	{
		/// <summary>Opens the main window; a .pp path given on the command line is opened at start.</summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1(args));
		}
	}
}
