/*
 * Shows a centered window that shuts down the whole application when its end button is clicked or
 * the user session switches, for example on lock or unlock.
 */
namespace MelnoNia
{
	using Microsoft.Win32;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class AnswerSubmitRequest : Window
	{
		#region 构造函数

		public AnswerSubmitRequest()
		{
			this.InitializeComponent();

			SystemEvents.SessionSwitch += this.SystemEvents_SessionSwitch;
			// SystemEvents is static and keeps a reference to the handler, so unsubscribing on
			// close lets the window be collected.
			this.Closed += (sender, e) => SystemEvents.SessionSwitch -= this.SystemEvents_SessionSwitch;
			this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		}

		#endregion

		#region 锁屏/解锁屏幕关闭申请弹框

		private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
		{
			Application.Current.Shutdown();
		}

		private void btnEnd_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Shutdown();
		}
		
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		#endregion
	}
}
