/*
 * Builds the end-of-match display for a death match: a centered "GAME OVER" heading and one row
 * per player, with the name on the left and the kill count on the right, both tinted in that
 * player's color. AddContent creates every text object through the TextManager and Destroy removes
 * them, so AddContent must run before Destroy; Update does nothing. Rows are stacked symmetrically
 * around a fixed vertical offset, so the block stays centered however many entries the score table
 * holds.
 */
#region Using Statements

using System.Collections.Generic;

using FlatRedBall;
using FlatRedBall.Graphics;

using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Entities;

#endregion

namespace K2K_PrinoRo.Displays
{
    /// <summary>
    /// Describes the Informations which gets display when a DeathMatch is over
    /// </summary>
    public class EndContentDeathMatch : IGameEndContent
    {
        #region Counstants

        /// <summary>
        /// YSpacer is the vertical gap between rows; XSpacer is how far left of the row's x the
        /// name starts and how far right the kill count ends.
        /// </summary>
        private const float YSpacer = 45;
        private const float XSpacer = 160;
        /// <summary>
        /// Multiplies each player color channel; at 1.0 the colors keep full brightness.
        /// </summary>
        private const float ColorFactor = 1.0f;

        #endregion Counstants
        #region Fields

        //Game related
        private ScrGame scrGame;
        
        //Graphics components
        private Text labelEndGame;
        private List<PlayerScore> playerScores;

        #endregion Fields

        public EndContentDeathMatch(ScrGame scrGame)
        {
            this.scrGame = scrGame;
        }


        /// <summary>
        /// All end-screen text is placed at baseZ + 1, one unit in front of the given depth.
        /// </summary>
        public void AddContent(float baseZ)
        {
            //Create the text for the game over label
            labelEndGame = TextManager.AddText("GAME OVER", ContentCentre.fntScoreboard1);
            labelEndGame.ColorOperation = ColorOperation.Multiply;
            labelEndGame.SetColor(1.0f, 1.0f, 1.0f);
            labelEndGame.HorizontalAlignment = HorizontalAlignment.Center;
            labelEndGame.Position = new Vector3(0, 220, baseZ + 1);
            // The chained assignment sets Spacing to 32 and then Scale to that same value.
            labelEndGame.Scale = labelEndGame.Spacing = 32f;
            labelEndGame.NewLineDistance = 48;

            //Create the text for the scores of the players
            playerScores = new List<PlayerScore>();

            int playerCount = scrGame.ScoreTable.Count;
            float yOffset = 30;

            for (int i = 0; i < playerCount; i++)
            {
                // Rows are centered on yOffset: with 4 players, y = 30 + 3 * 45 * 0.5 - 45i gives
                // 97.5, 52.5, 7.5 and -37.5 for i = 0 to 3, in score table order from top to
                // bottom.
                float y = yOffset + (playerCount - 1) * YSpacer * 0.5f - YSpacer * i;
                playerScores.Add(new PlayerScore(scrGame.ScoreTable[i], 0, y, baseZ + 1));
            }
        }

        /// <summary>
        /// playerScores and labelEndGame only exist after AddContent has run.
        /// </summary>
        public void Destroy()
        {
            TextManager.RemoveText(labelEndGame);
            playerScores.ForEach(o => o.Destroy());
        }

        public void Update()
        {
        }




        /// <summary>
        /// One row of the score list, owning the two text objects it creates and removes.
        /// </summary>
        private class PlayerScore
        {
            //The player name
            private Text labelPlayerName;

            //How many kills the player has
            private Text labelPlayerScore;

            public PlayerScore(PlayerCharacter playerCharacter, float x, float y, float z)
            {
                // PlayerNumber is 1-based while Colors has four entries, so only player numbers 1
                // to 4 map to a color.
                Color color = PlayerCharacter.Colors[playerCharacter.Player.PlayerNumber - 1];

                labelPlayerName = TextManager.AddText(playerCharacter.Player.GetName(), ContentCentre.fntScoreboard1);
                labelPlayerName.ColorOperation = ColorOperation.Multiply;
                // Color bytes of 0 to 255 become 0 to 1 for SetColor; Magenta (255, 0, 255) gives
                // 1, 0, 1.
                labelPlayerName.SetColor(color.R / 255f * ColorFactor, color.G / 255f * ColorFactor, color.B / 255f * ColorFactor);
                labelPlayerName.HorizontalAlignment = HorizontalAlignment.Left;
                labelPlayerName.Position = new Vector3(x - XSpacer, y, z);
                labelPlayerName.Scale = labelPlayerName.Spacing = 32f;
                labelPlayerName.NewLineDistance = 48;

                labelPlayerScore = TextManager.AddText(playerCharacter.Kills.ToString(), ContentCentre.fntScoreboard1);
                labelPlayerScore.ColorOperation = ColorOperation.Multiply;
                labelPlayerScore.SetColor(color.R / 255f * ColorFactor, color.G / 255f * ColorFactor, color.B / 255f * ColorFactor);
                // Right alignment at x + XSpacer lines up the right edges of the kill counts
                // across all rows.
                labelPlayerScore.HorizontalAlignment = HorizontalAlignment.Right;
                labelPlayerScore.Position = new Vector3(x + XSpacer, y, z);
                labelPlayerScore.Scale = labelPlayerScore.Spacing = 32f;
                labelPlayerScore.NewLineDistance = 48;
            }

            public void Destroy()
            {
                TextManager.RemoveText(labelPlayerName);
                TextManager.RemoveText(labelPlayerScore);
            }
        }
    }
}
