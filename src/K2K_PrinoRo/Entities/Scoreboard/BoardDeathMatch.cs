/*
 * Deathmatch scoreboard content: one row per player character, showing the name in the player's
 * colour and the kill count. The rows are created on the first Update from
 * ScrGame.PlayersCharacters. Each Update refreshes the kill text and slides each row toward the
 * slot given by its player's index in ScrGame.ScoreTable, easing over half a second. Destroy
 * removes every row's text objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using Microsoft.Xna.Framework;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Entities.Scoreboard
{
    public class BoardDeathMatch : IScoreboardContent
    {
        /// <summary>
        /// One scoreboard row: a positioned object that carries the name and score labels attached
        /// to it and animates its own Y.
        /// </summary>
        private class PlayerInfo : PositionedObject
        {
            /// <summary>
            /// The vertical distance between adjacent rows.
            /// </summary>
            private const float Height = 30;

            private BoardDeathMatch boardDeathMatch;

            private PlayerCharacter player;
            private Text labelName;
            private Text labelScore;

            private float startY;
            private float targetY;
            private double timeMoving;

            public PlayerInfo(BoardDeathMatch board, PlayerCharacter playerCharacter)
            {
                boardDeathMatch = board;
                player = playerCharacter;

                // The row starts at the scoreboard's position, nudged 0.1 in Z from it.
                Position = boardDeathMatch.scoreboard.Position;
                Z += .1f;

                Color color = PlayerCharacter.Colors[player.Player.PlayerNumber - 1];

                labelName = TextManager.AddText(playerCharacter.Player.GetName(), ContentCentre.fntScoreboard0);
                labelName.Position = Position;
                labelName.RelativeX = -65;
                labelName.AttachTo(this, false);
                // Dividing by 256 maps a full channel of 255 to about 0.996 rather than 1.
                labelName.Red = color.R / 256f;
                labelName.Green = color.G / 256f;
                labelName.Blue = color.B / 256f;
                // The name is left-aligned at -65 and capped at a width of 100; the score is
                // right-aligned at +65, so the two fill the row from opposite sides.
                labelName.MaxWidth = 100;
                labelName.HorizontalAlignment = HorizontalAlignment.Left;
                labelName.Scale = labelName.Spacing = 16;
                labelName.NewLineDistance = 24;

                labelScore = TextManager.AddText("0", ContentCentre.fntScoreboard0);
                labelScore.Position = Position;
                labelScore.RelativeX = 65;
                labelScore.AttachTo(this, false);
                labelScore.Red = labelScore.Green = labelScore.Blue = 1;
                labelScore.HorizontalAlignment = HorizontalAlignment.Right;
                labelScore.Scale = labelScore.Spacing = 16;
                labelScore.NewLineDistance = 24;

                // Start and target both equal the current Y, so the row stays still until its slot
                // changes.
                targetY = startY = Y;
                timeMoving = 0;
            }

            public void Destroy()
            {
                TextManager.RemoveText(labelName);
                TextManager.RemoveText(labelScore);
            }

            public void Update()
            {
                labelScore.DisplayText = player.Kills.ToString();

                // Rows are centred on the scoreboard's Y. Index 0 sits at Y + 15 * (n - 1), and
                // each later index sits 30 lower. With 4 players, index 0 is at +45 and index 3 at
                // 45 - 90 = -45. If the player is not in ScoreTable, IndexOf returns -1, which
                // puts the row one slot above the top.
                float newTargetY = boardDeathMatch.scoreboard.Y + 15 * (boardDeathMatch.scoreboard.ScrGame.ScoreTable.Count - 1) - boardDeathMatch.scoreboard.ScrGame.ScoreTable.IndexOf(player) * Height;

                // A new slide starts only when the slot differs from both the current Y and the
                // current target, so a slide already in progress is not restarted every frame.
                if (newTargetY != Y && newTargetY != targetY)
                {
                    startY = Y;
                    targetY = newTargetY;
                    timeMoving = 0;
                }

                if (targetY != Y)
                {
                    // Progress runs at twice real time and is clamped to 1, so a slide takes 0.5
                    // s. SmoothStep eases in and out, and at 1 it returns exactly targetY, which
                    // ends the slide.
                    timeMoving = Math.Min(timeMoving + TimeManager.SecondDifference * 2, 1);
                    Y = MathHelper.SmoothStep(startY, targetY, (float)timeMoving);
                }
            }
        }

        private Scoreboard scoreboard;
        private List<PlayerInfo> playerInfos;
        private bool addedCharacters;

        public BoardDeathMatch(Scoreboard scoreboard)
        {
            this.scoreboard = scoreboard;
            playerInfos = new List<PlayerInfo>();
            addedCharacters = false;
        }

        public void Destroy()
        {
            foreach (PlayerInfo playerInfo in playerInfos)
            {
                playerInfo.Destroy();
            }
        }

        public void Update()
        {
            // Rows are built from the character list as it stands on the first Update; characters
            // added after that get no row.
            if (!addedCharacters)
            {
                foreach (PlayerCharacter player in scoreboard.ScrGame.PlayersCharacters)
                {
                    playerInfos.Add(new PlayerInfo(this, player));
                }

                addedCharacters = true;
            }

            foreach (PlayerInfo playerInfo in playerInfos)
            {
                playerInfo.Update();
            }
        }
    }
}
