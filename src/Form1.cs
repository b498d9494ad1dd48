using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SB3Utility
{
	public partial class Form1 : Form
	{
		public Form1(string[] args)
		{
		}
	}
}
