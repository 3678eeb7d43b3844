namespace VistaFX
{
	public class PanelInstance
	{
		/// <summary>
		/// Created once, on first use of this class, and shared by every export.
		/// </summary>
		public static readonly NotificationPanel thePanel = new NotificationPanel();
	}
}
