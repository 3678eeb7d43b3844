using System;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.CSharp;

namespace VistaFX
{
	/// <summary>
	/// A WPF popup with a signal icon, a title and a text line. Show places it in a corner of the
	/// primary screen's working area.
	/// </summary>
	public class NotificationPanel
	{
		Popup infoTip;
		StackPanel stackPanel;

		TextBlock popupTitle;
		TextBlock popupText;

		Image icon;

		public NotificationPanel()
		{
			icon = new Image();
			// Loads the signal 0 icon so a new panel has an image. A missing resource leaves the
			// icon empty, and the error only goes to debug output.
			this.SetSignal(0);
			icon.Stretch = System.Windows.Media.Stretch.None;
			icon.Margin = new System.Windows.Thickness(5);

			popupTitle = new TextBlock();
			popupTitle.Text = "Popup Title";
			popupTitle.Foreground = Brushes.Black;

			infoTip = new Popup();

			popupText = new TextBlock();
			popupText.Text = "Popup Text";
			popupText.Foreground = Brushes.DimGray;

			StackPanel textPanel = new StackPanel();
			textPanel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			textPanel.Margin = new System.Windows.Thickness(5);

			textPanel.Children.Add(popupTitle);
			textPanel.Children.Add(popupText);

			stackPanel = new StackPanel();
			stackPanel.Orientation = Orientation.Horizontal;
			stackPanel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			stackPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
			
			stackPanel.Children.Add(icon);
			stackPanel.Children.Add(textPanel);
			
			Border border = new Border();
			border.BorderBrush = Brushes.DimGray;

			border.Background = new LinearGradientBrush(System.Windows.Media.Colors.White,
										 System.Windows.Media.Colors.AliceBlue, 90);
			border.Child = stackPanel;
			border.BorderThickness = new System.Windows.Thickness(1);
			border.CornerRadius = new System.Windows.CornerRadius(3);
			border.Padding = new System.Windows.Thickness(3);
			border.ClipToBounds = true;

			infoTip.Child = border;
			// Fade animation and the rounded border corners need a transparent popup window.
			infoTip.AllowsTransparency = true;
			infoTip.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Fade;
			// With AbsolutePoint, the offsets set in Show are screen coordinates.
			infoTip.Placement = PlacementMode.AbsolutePoint;
			infoTip.Width = 260;
			infoTip.Height = 65;
		}

		public void Show()
		{
			// Point (0,0) selects the primary screen. The working area excludes the taskbar. For
			// example, with a 40 px left taskbar on 1920x1080, X is 40 and the popup goes to (40,
			// 1080-65 = 1015).
			System.Drawing.Point pt = new System.Drawing.Point(0, 0);
			System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.GetWorkingArea(pt);

			// taskbar on left side
			if(workingArea.X > 0)
			{
				double bottom = workingArea.Bottom;

				infoTip.VerticalOffset = bottom - infoTip.Height;
				infoTip.HorizontalOffset = workingArea.Left;
			}
			// taskbar on top
			else if(workingArea.Y > 0)
			{
				infoTip.VerticalOffset = workingArea.Top;
				double right = workingArea.Right;
				infoTip.HorizontalOffset = right - infoTip.Width;
			}
			else
			{
				double bottom = workingArea.Bottom;
				infoTip.VerticalOffset = bottom - infoTip.Height;

				double right = workingArea.Right;
				infoTip.HorizontalOffset = right - infoTip.Width;
			}
			
			infoTip.IsOpen = true;
			// With StaysOpen false, a click outside the popup closes it.
			infoTip.StaysOpen = false;
		}
		
		public void Hide()
		{
			infoTip.IsOpen = false;
		}

		public void SetTitle(String newTitle)
		{
			popupTitle.Text = newTitle;
		}

		public void SetText(String newText)
		{
			popupText.Text = newText;
		}

		public void SetSignal(int signal)
		{
			// Signals outside 0-5 keep this default icon. Names must match the manifest resource
			// names exactly.
			string iconName = "CMsignl00.png";

			switch(signal)
			{
				case 0:
					iconName = "CMsignl00.png";
					break;
				case 1:
					iconName = "CMsignl01.png";
					break;
				case 2:
					iconName = "CMsignl02.png";
					break;
				case 3:
					iconName = "CMsignl03.png";
					break;
				case 4:
					iconName = "CMsignl04.png";
					break;
				case 5:
					iconName = "CMsignl05.png";
					break;
			}

			try
			{
				Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(iconName);

				BitmapImage image = new BitmapImage();
				image.BeginInit();
				image.StreamSource = imageStream;
				// The bitmap is decoded 50 px wide, keeping its aspect ratio. With Stretch None it
				// is shown at that size.
				image.DecodePixelWidth = 50;
				image.EndInit();

				icon.Source = image;
			}
			catch(Exception e)
			{
				System.Diagnostics.Debug.Print(e.ToString() + "\n");
			}
		}
	}
}
