namespace K2K_PrinoRo.Gui.GuiInput
{
    /// <summary>A device the gui manager reads menu input from.</summary>
    public interface IGuiInputSource
    {
        /// <summary>-1 for up, 1 for down, 0 for none (pushed this frame).</summary>
        int GetDigitalVerticalMovement();

        /// <summary>Analog movement, negative is up.</summary>
        float GetAnalogVerticalMovement();

        bool WasOKPressed();
        bool WasBackPressed();
        bool WasStartPressed();
        bool WasNextPressed();
        bool WasPrevPressed();
    }
}
