namespace K2K_PrinoRo.Localization
{
    /// <summary>Texts of the game in one language.</summary>
    public interface ICulture
    {
        string Ok { get; }

        string ErrorLoadingSettings { get; }
    }
}
