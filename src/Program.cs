/*
 * Starts the application with the DetekceTWA window as its main form.
 */
using System;
using System.Windows.Forms;

namespace DetekceTWA
{
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(new DetekceTWA());
		}
	}
}
