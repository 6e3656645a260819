/*
 * Keeps a stack of gui windows in a list, with the last entry on top. Adding a window takes focus
 * from the old top and gives it to the new one. Removing the top window hands focus back to the
 * one below. Update updates only the top window. Once that window has stayed on top since the
 * previous Update, it also feeds the window input from each source in turn: vertical movement,
 * then OK, Back, Start, Next and Prev. Disposing pops and disposes every window.
 */
using System;
using System.Collections.Generic;
using K2K_PrinoRo.Gui.GuiInput;

namespace K2K_PrinoRo.Gui
{
    /// <summary>Keeps the stack of open gui windows; the top one alone gets the input.</summary>
    public class GuiManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// Index 0 is the bottom window; the last index is the top.
        /// </summary>
        private List<GuiWindow> windows;
        /// <summary>
        /// Starts empty, so Update delivers no input until sources are set; AddInputSources
        /// replaces the whole array.
        /// </summary>
        private IGuiInputSource[] inputSources;

        // Top window at the last Update: a window new on top gets its input from the next Update on,
        // so the key that opened it does not reach it as well.
        private GuiWindow lastUpdatedWindow;

        #endregion

        #region Properties

        public float GuiZ { get; private set; }

        public int WindowsCount
        {
            get { return windows.Count; }
        }

        public bool HasWindows
        {
            get { return windows.Count > 0; }
        }

        private GuiWindow TopWindow
        {
            get { return windows.Count > 0 ? windows[windows.Count - 1] : null; }
        }

        #endregion

        public GuiManager(float guiZ)
        {
            GuiZ = guiZ;
            windows = new List<GuiWindow>();
            inputSources = new IGuiInputSource[0];
        }

        #region Public Methods

        public void AddWindow(GuiWindow window)
        {
            GuiWindow below = TopWindow;
            windows.Add(window);
            if (below != null)
            {
                below.LoseFocus();
            }
            window.GainFocus();
        }

        public void RemoveWindow(GuiWindow window)
        {
            // Must be read before Remove, because afterwards TopWindow is already the window
            // below. Removing a window that is not on top changes no focus.
            bool wasOnTop = window == TopWindow;
            windows.Remove(window);
            window.Dispose();
            if (wasOnTop && TopWindow != null)
            {
                TopWindow.GainFocus();
            }
        }

        public void RemoveAllWindows()
        {
            // Pops from the top down, so windows are disposed in the reverse order of adding, with
            // no focus calls.
            while (windows.Count > 0)
            {
                GuiWindow window = windows[windows.Count - 1];
                windows.RemoveAt(windows.Count - 1);
                window.Dispose();
            }
        }

        /// <summary>Listen to these input sources (instead of the ones added before).</summary>
        public void AddInputSources(IGuiInputSource[] sources)
        {
            inputSources = sources;
        }

        public void RemoveAllInputSources()
        {
            inputSources = new IGuiInputSource[0];
        }

        public void Update()
        {
            GuiWindow window = TopWindow;
            // Example: if an OK handler opens window B during one Update, the next Update sees B
            // as new. B is updated but gets no input, and the Update after that gives B input. The
            // same applies to the window uncovered when the top one is removed.
            bool newOnTop = window != lastUpdatedWindow;
            lastUpdatedWindow = window;
            if (window == null)
            {
                return;
            }

            window.Update();
            if (newOnTop)
            {
                return;
            }

            // A handler may close the window, open another or stop input: check before every call.
            foreach (IGuiInputSource source in inputSources)
            {
                if (!IsGettingInput(window)) return;
                int digitalMovement = source.GetDigitalVerticalMovement();
                // Digital movement wins: the analog value is only read when the digital value is
                // 0, so one source never moves the window twice in a frame.
                if (digitalMovement != 0)
                {
                    window.VerticalMovement(digitalMovement, true);
                }
                else
                {
                    float analogMovement = source.GetAnalogVerticalMovement();
                    if (analogMovement != 0)
                    {
                        window.VerticalMovement(analogMovement, false);
                    }
                }

                if (!IsGettingInput(window)) return;
                if (source.WasOKPressed())
                {
                    window.OkPressed();
                }

                if (!IsGettingInput(window)) return;
                if (source.WasBackPressed())
                {
                    window.BackPressed();
                }

                if (!IsGettingInput(window)) return;
                if (source.WasStartPressed())
                {
                    window.StartPressed();
                }

                if (!IsGettingInput(window)) return;
                if (source.WasNextPressed())
                {
                    window.NextPressed();
                }

                if (!IsGettingInput(window)) return;
                if (source.WasPrevPressed())
                {
                    window.PrevPressed();
                }
            }
        }

        public void Dispose()
        {
            RemoveAllWindows();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// False once the window has been removed or covered by another, or when it has switched
        /// AcceptingInput off.
        /// </summary>
        private bool IsGettingInput(GuiWindow window)
        {
            return window == TopWindow && window.AcceptingInput;
        }

        #endregion
    }
}
