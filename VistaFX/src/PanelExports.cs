namespace VistaFX
{
	/// <summary>
	/// Every export acts on the one shared panel.
	/// </summary>
	internal static class PanelExports
	{
		internal static void VistaFX_LoadVistaFX()
		{

		}

		internal static void VistaFX_ShowPanel()
		{
			PanelInstance.thePanel.Show();
		}

		internal static void VistaFX_HidePanel()
		{
			PanelInstance.thePanel.Hide();
		}

		internal static unsafe void VistaFX_SetPanelTitle(char* panelTitle)
		{
			// Reads a null-terminated UTF-16 string and copies it, so the caller's buffer may be
			// released afterwards.
			PanelInstance.thePanel.SetTitle(new string(panelTitle));
		}

		internal static unsafe void VistaFX_SetPanelText(char* panelText)
		{
			PanelInstance.thePanel.SetText(new string(panelText));
		}

		internal static void VistaFX_SetPanelSignal(int panelSignal)
		{
			PanelInstance.thePanel.SetSignal(panelSignal);
		}
	}
}
