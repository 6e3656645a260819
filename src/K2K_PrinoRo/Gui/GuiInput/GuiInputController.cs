/*
 * Turns the button and stick state of one or more Xbox 360 gamepads into the menu input the GUI
 * asks for. The gamepads are chosen by index into InputManager.Xbox360GamePads. Every query walks
 * the indices in array order and answers from the first pad that shows the input, so an earlier
 * index wins when several pads act in the same frame. Button queries use ButtonPushed, so a held
 * button counts only on the frame it goes down. The OK and Start queries also record which pad
 * index produced the press.
 */
using FlatRedBall.Input;
using FlatRedBall.Math;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Gui.GuiInput
{
	public class GuiInputController : IGuiInputSource
	{
		/// <summary>
		/// The constructor stores this array by reference. Its order decides which pad wins when
		/// several report input in the same frame.
		/// </summary>
		private int[] controllerIndices;

		/// <summary>
		/// Serves twice: as the stick dead zone, where |Y| must exceed 0.1, and as the scale of the
		/// returned value, so a full deflection of 1.0 gives 0.1.
		/// </summary>
		private const float speedfactor = 0.1f;

		public int IndexLastPressedStart { get; private set; }

		public int IndexLastPressedA { get; private set; }

		public GuiInputController(int[] controllerIndices)
		{
			this.controllerIndices = controllerIndices;

			// -1 means no pad has pressed yet. The value changes only when WasStartPressed or
			// WasOKPressed returns true.
			this.IndexLastPressedStart = -1;
			this.IndexLastPressedA = -1;
		}

		#region IGuiInputSource implementation

		public int GetDigitalVerticalMovement()
		{
			// Up is checked on every pad before down is checked on any, so up wins if one pad
			// pushes up and another pushes down in the same frame.
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				if (InputManager.Xbox360GamePads[controllerIndices[i]].ButtonPushed(Xbox360GamePad.Button.DPadUp))
				{
					return -1;
				}
			}
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				if (InputManager.Xbox360GamePads[controllerIndices[i]].ButtonPushed(Xbox360GamePad.Button.DPadDown))
				{
					return 1;
				}
			}
			return 0;
		}

		public float GetAnalogVerticalMovement()
		{
			for (int i = 0; i < this.controllerIndices.Length; i++)
            {
                // On each pad the left stick is tested before the right, and the first stick
                // outside the dead zone decides. The sign is flipped, so Y = 0.5 returns -0.05,
                // matching the -1 for up in the digital query.
                if (InputManager.Xbox360GamePads[controllerIndices[i]].LeftStick.Position.Y > speedfactor || InputManager.Xbox360GamePads[controllerIndices[i]].LeftStick.Position.Y < -speedfactor)
				{
						return -InputManager.Xbox360GamePads[controllerIndices[i]].LeftStick.Position.Y * speedfactor;
				}
                if (InputManager.Xbox360GamePads[controllerIndices[i]].RightStick.Position.Y > speedfactor || InputManager.Xbox360GamePads[controllerIndices[i]].RightStick.Position.Y < -speedfactor)
				{
						return -InputManager.Xbox360GamePads[controllerIndices[i]].RightStick.Position.Y * speedfactor;
				}
			}
			return 0;
		}

		public bool WasOKPressed()
		{
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				Xbox360GamePad controller = InputManager.Xbox360GamePads[this.controllerIndices[i]];
				if (controller.ButtonPushed(Xbox360GamePad.Button.A))
				{
					// Stores the gamepad index rather than the loop position, so callers can
					// address that pad directly.
					this.IndexLastPressedA = this.controllerIndices[i];
					return true;
				}
			}
			return false;
		}

		public bool WasBackPressed()
		{
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				Xbox360GamePad controller = InputManager.Xbox360GamePads[this.controllerIndices[i]];
				// Either B or Back counts as going back.
				if (controller.ButtonPushed(Xbox360GamePad.Button.B) || controller.ButtonPushed(Xbox360GamePad.Button.Back))
				{
					return true;
				}
			}
			return false;
		}

		public bool WasStartPressed()
		{
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				Xbox360GamePad controller = InputManager.Xbox360GamePads[this.controllerIndices[i]];
				if (controller.ButtonPushed(Xbox360GamePad.Button.Start))
				{
					this.IndexLastPressedStart = this.controllerIndices[i];
					return true;
				}
			}
			return false;
		}

		public bool WasNextPressed()
		{
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				Xbox360GamePad controller = InputManager.Xbox360GamePads[this.controllerIndices[i]];
				if (controller.ButtonPushed(Xbox360GamePad.Button.DPadRight))
				{
					return true;
				}
			}
			return false;
		}

		public bool WasPrevPressed()
		{
			for (int i = 0; i < this.controllerIndices.Length; i++)
			{
				Xbox360GamePad controller = InputManager.Xbox360GamePads[this.controllerIndices[i]];
				if (controller.ButtonPushed(Xbox360GamePad.Button.DPadLeft))
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
