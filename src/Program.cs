/*
 * Sets TLS protocols and disables Expect 100-continue before the update manager is used, wires
 * update prompts to MsgBox, checks for updates, refreshes shortcuts, then runs the splash or the
 * main form.
 */
using System;
using System.Net;
using System.Windows.Forms;
using WordCount;

namespace WordCount_DRADATO
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls |
			SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
			ServicePointManager.Expect100Continue = false;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			CommonTools.UpdateManager.getInstance().init(Application.ProductVersion);
			// isYesNo chooses between YesNo and OK buttons.
			CommonTools.UpdateManager.ShowUpdateDialog = delegate (string msg, string title, bool isYesNo)
			{
				return MsgBox.Show(msg, title, isYesNo ? MsgBox.MyButtons.YesNo : MsgBox.MyButtons.OK);
			};
			CommonTools.UpdateManager.getInstance().runUpdateCheck();
			OldTools.RefreshShortcut("Quavolin（WPS版）", "Midetro（WPS版）");
			splash frmSplash = new splash();
			// Without a splash image, the main form runs directly.
			if (frmSplash.HasSplashImage)
			{
				Application.Run(frmSplash);
			}
			else
			{
				Application.Run(new MainForm());
			}
		}
	}
}
