using System.Windows.Controls;

namespace BOT
{
	/// <summary>
	/// Interaction logic for RestoreSourceType.xaml
	/// </summary>
	public partial class RestoreSourceType : UserControl
	{
		/// <summary>
		/// Code-behind for a control that holds only an image and a text block; it has no logic of
		/// its own.
		/// </summary>
		public RestoreSourceType()
		{
			this.InitializeComponent();
		}
	}
}
