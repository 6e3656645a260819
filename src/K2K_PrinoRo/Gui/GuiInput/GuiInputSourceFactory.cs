/*
 * Builds the GUI input sources for keyboards and controllers. CreateAllPossibleInputSources fills
 * a five-slot array by calling CreateInputSource, which maps each InputTypes value to a keyboard
 * or controller source, or to null.
 */
using Microsoft.Xna.Framework.Input;
using K2K_PrinoRo.Input;

namespace K2K_PrinoRo.Gui.GuiInput
{
    public static class GuiInputSourceFactory
    {
        public static IGuiInputSource[] CreateAllPossibleInputSources()
        {
            // Slot 0 is always a Keyboard1 source. Slots 1 to 4 come from casting 0 through 3 to
            // InputTypes, so their contents depend on the enum's numeric values, and any value
            // that matches no case leaves a null slot.
            IGuiInputSource[] sources = new IGuiInputSource[5];

            sources[0] = CreateInputSource(InputTypes.Keyboard1);
            for (int i = 0; i < 4; i++)
            {
                sources[i + 1] = CreateInputSource((InputTypes)i);
            }

            return sources;
        }

        public static IGuiInputSource CreateInputSource(InputTypes inputType)
        {
            switch (inputType)
            {
                case InputTypes.Keyboard1:
                case InputTypes.Keyboard2:
                    // Both keyboard types get the same fixed key sets: Escape, Enter, Up, Down, an
                    // empty array, Right and Left, in the order of the constructor's parameters.
                    return new GuiInputKeyboard(new[] { Keys.Escape }, new[] { Keys.Enter }, new[] { Keys.Up },
                                                new[] { Keys.Down }, new Keys[0], new[] { Keys.Right }, new[] { Keys.Left });

                case InputTypes.Controller1:
                case InputTypes.Controller2:
                case InputTypes.Controller3:
                case InputTypes.Controller4:
                    // The controller source receives the enum's own integer value as its only
                    // entry.
                    return new GuiInputController(new[] { (int)inputType });

                default:
                    return null;
            }
        }
    }
}
