/*
 * Supplies every English UI string of the ICulture contract as a fixed literal, along with a
 * texture index of 0. Several values are composite format strings whose placeholders callers fill
 * in with string.Format. The multi-line messages are joined with Environment.NewLine instead of a
 * literal newline character.
 */
using System;

namespace K2K_PrinoRo.Localization
{
    public class Culture_enUS : ICulture
    {
        public int TextureIndex { get { return 0; } }

        public string Back { get { return "back"; } }

        public string Ok { get { return "ok"; } }

        public string Next { get { return "next"; } }

        public string Cancel { get { return "cancel"; } }

        public string Done { get { return "done"; } }

        public string Continue { get { return "continue"; } }

        /// <summary>
        /// A single letter, not the full word.
        /// </summary>
        public string Player { get { return "P"; } }

        public string StartGame { get { return "start game"; } }

        public string Keys { get { return "keys"; } }

        public string Options { get { return "options"; } }

        public string Credits { get { return "credits"; } }

        public string ExitGame { get { return "exit game"; } }

        public string Music { get { return "music"; } }

        public string Sound { get { return "sound"; } }

        public string Screen { get { return "screen"; } }
        
        public string Rockets { get { return "rockets"; } }

        public string Balancing { get { return "balancing"; } }

        /// <summary>
        /// The toggle and screen-mode values are uppercase, unlike the lowercase menu labels.
        /// </summary>
        public string On { get { return "ON"; } }

        public string Off { get { return "OFF"; } }

        public string Full { get { return "FULL"; } }

        public string Window { get { return "WINDOW"; } }

        /// <summary>
        /// Consecutive Environment.NewLine terms make blank lines that separate the credit
        /// sections; line endings follow the running platform.
        /// </summary>
        public string CreditsText
        {
            get
            {
                return
                    "a game by" + Environment.NewLine +
                    Environment.NewLine +
                    "ALEX MORGAN" + Environment.NewLine + 
                    Environment.NewLine +
                    Environment.NewLine +
                    "music by" + Environment.NewLine +
                    "SAM RIVERS" + Environment.NewLine +
                    Environment.NewLine +
                    "boxart" + Environment.NewLine +
                    "ArtByRobin" + Environment.NewLine +
                    Environment.NewLine +
                    "technical help" + Environment.NewLine +
                    "CHRIS HOLT" + Environment.NewLine +
                    Environment.NewLine +
                    Environment.NewLine +
                    "And big thanks to all who joined" + Environment.NewLine +
                    "the many playtest sessions!" + Environment.NewLine +
                    Environment.NewLine +
                    Environment.NewLine +
                    "www.studio.example";
            }
        }

        public string Restart { get { return "restart"; } }

        public string SwitchArena { get { return "switch arena"; } }

        public string EndGame { get { return "end game"; } }

        public string GameGuide { get { return "game guide"; } }

        /// <summary>
        /// Needs two arguments; string.Format throws FormatException if only one is given.
        /// </summary>
        public string GameGuidePage { get { return "guide {0} of {1}"; } }

        public string ExitGuide { get { return "exit guide"; } }

        public string KeysTitle { get { return "keyboard keys"; } }

        /// <summary>
        /// Takes one argument for the winner's name.
        /// </summary>
        public string PlayerWins { get { return "{0} wins"; } }

        /// <summary>
        /// Takes two arguments, the same as the guide page string.
        /// </summary>
        public string RoundNumber { get { return "round {0} of {1}"; } }

        public string PlayAgain { get { return "play again"; } }

        public string FinalRound { get { return "final round!"; } }

        /// <summary>
        /// Single placeholder, filled with the player's number or name.
        /// </summary>
        public string WelcomePlayer { get { return "Welcome Player {0}!"; } }

        public string JoinGame { get { return "join game"; } }

        /// <summary>
        /// Single placeholder; the comma and question mark stay around the inserted text.
        /// </summary>
        public string LeavingPlayer { get { return "Leaving, {0}?"; } }

        public string GameWillEnd { get { return "The game will end."; } }

        public string LeaveGame { get { return "leave game"; } }

        public string LeaveAndEnd { get { return "leave & end game"; } }

        /// <summary>
        /// Two lines, split by Environment.NewLine.
        /// </summary>
        public string ErrorLoadingSettings 
        {
            get
            {
                return 
                    "Error on loading settings." +
                    Environment.NewLine +
                    "Restored defaults.";
            }
        }

        /// <summary>
        /// Two lines; the join instruction sits on its own line.
        /// </summary>
        public string AtLeast1Player
        {
            get
            {
                return
                    "Sorry! At least 1 player should join." +
                    Environment.NewLine +
                    "To join, press A on any controller.";
            }
        }

        /// <summary>
        /// Three lines joined by Environment.NewLine.
        /// </summary>
        public string GameStart1Player
        {
            get
            {
                return
                    "Game will start with 1 player." +
                    Environment.NewLine +
                    "Others may join any time," +
                    Environment.NewLine +
                    "by pressing A on their controller.";
            }
        }
        
        /// <summary>
        /// The story is split into three properties, one sentence each, and callers choose how to
        /// show them in sequence.
        /// </summary>
        public string StoryLine1 
        {
            get 
            {
                return "They say at night, when everybody's gone, the bumper cars awake."; 
            }
        }

        public string StoryLine2 
        {
            get 
            {
                return "Driving themselves, they play a game of their own."; 
            }
        }

        public string StoryLine3 
        {
            get 
            {
                return "A game called Sticky Bump.";
            }
        }


    }
}
