namespace K2K_PrinoRo.Input
{
    /// <summary>Input devices a player can use. Controller values are the game pad indices.</summary>
    public enum InputTypes
    {
        Controller1 = 0,
        Controller2 = 1,
        Controller3 = 2,
        Controller4 = 3,
        Keyboard1 = 4,
        Keyboard2 = 5,

        /// <summary>The standard controller (bindings are the same for every pad).</summary>
        Controller = Controller1
    }
}
