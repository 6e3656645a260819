/*
 * Abstract base for game screens. It stores the game instance passed to its constructor, exposes
 * player join and leave events for subscribers, and requires subclasses to implement PlayerJoined
 * and PlayerLeft.
 */
using K2K_PrinoRo.Entities;
namespace K2K_PrinoRo.Screens
{
    public abstract class Kill2KillScreen : Screen
    {
        public Kill2KillGame Kill2KillGame { get; private set; }

        public delegate void DelPlayerJoined(Player player);
        public delegate void DelPlayerLeft(Player player);
        public event DelPlayerJoined PlayerJoinedEvent;
        public event DelPlayerLeft PlayerLeftEvent;

        protected abstract void PlayerJoined(Player player);
        protected abstract void PlayerLeft(Player player);


        public Kill2KillScreen(string contentManagerName, Kill2KillGame kill2KillGame)
            : base(contentManagerName)
        {
            Kill2KillGame = kill2KillGame;
        }
    }
}
