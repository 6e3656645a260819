using K2K_PrinoRo.Input;
using Killerdata.Domain;

namespace K2K_PrinoRo.Gui
{
    public class OptionsMenu : GuiWindowFullScreen
    {
        public OptionsMenu(GuiManager guiManager)
            : base(guiManager, "input settings")
        {
            // The first argument is each item's index. Back uses 7, leaving a gap after 2.
            AddMenuItem(0, "Keyboard1", "view & set keyboard1 bindings", (item) => ConfigureInput(item, InputTypes.Keyboard1));
            AddMenuItem(1, "Keyboard2", "view & set keyboard2 bindings", (item) => ConfigureInput(item, InputTypes.Keyboard2));
            // This item always opens the bindings for Controller1.
            AddMenuItem(2, "Controller", "view standard controller bindings", (item) => ConfigureInput(item, InputTypes.Controller1));

            AddMenuItem(7, "Back", "", BackClicked);
        }

        void ConfigureInput(GuiMenuItem item, InputTypes inputType)
        {
            // Opens the bindings window over this one. This menu stays open until Back removes it.
            GuiManager.AddWindow(new InputBindingsMenu(GuiManager, inputType));
        }

        void BackClicked(GuiMenuItem item)
        {
            GuiManager.RemoveWindow(this);
        }
    }
}
