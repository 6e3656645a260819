/*
 * Builds the game-over text for Monster kill: a title, the finished team's name and score, and the
 * highscore lists side by side, the most important one first. Every Text goes through AddText into
 * texts, so Destroy can remove all of them. AddContent creates new texts on every call, so calling
 * it twice without Destroy shows everything twice. Update does nothing, so the content is static
 * once added.
 */
#region Using Statements

using System.Collections.Generic;
using System.Linq;

using FlatRedBall.Graphics;

using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using Microsoft.Xna.Framework;

#endregion

namespace K2K_PrinoRo.Displays
{
    /// <summary>
    /// Game over in Monster kill: the reached score and each highscore list with the new entry marked.
    /// </summary>
    public class EndContentMonsterKill : IGameEndContent
    {
        #region Counstants

        /// <summary>
        /// Each list always shows three rows, and missing entries are filled with "-" rows.
        /// </summary>
        private const int ListLength = 3;
        private const float ListXSpacer = 230;
        private const float ListEntryXSpacer = 100;
        private const float ListTitleY = 110;
        private const float ListEntryY = 75;
        private const float ListEntryYSpacer = 30;
        private const float ScoreXSpacer = 160;
        private const float ScoreY = 165;

        /// <summary>
        /// Orange marks the reached score and, in the lists, the entry that is this game's
        /// highscore.
        /// </summary>
        private readonly Color NewEntryColor = new Color(1f, 0.6f, 0f);
        private readonly Color EntryColor = Color.White;

        #endregion Counstants

        #region Fields

        //Game related
        private ScrGame scrGame;
        private Highscore highscore;

        //Graphics components
        private List<Text> texts;

        #endregion Fields

        public EndContentMonsterKill(ScrGame scrGame, Highscore highscore)
        {
            this.scrGame = scrGame;
            this.highscore = highscore;
            texts = new List<Text>();
        }

        public void AddContent(float baseZ)
        {
            // The texts sit one unit above the given base depth.
            float z = baseZ + 1;

            //Create the text for the game over label
            AddText("GAME OVER", ContentCentre.fntScoreboard1, 32, 48, HorizontalAlignment.Center, 0, 220, z, Color.White);

            //Create the text for the reached score
            AddText(highscore.Name, ContentCentre.fntScoreboard1, 32, 48, HorizontalAlignment.Left, -ScoreXSpacer, ScoreY, z, NewEntryColor);
            AddText(highscore.Score.ToString(), ContentCentre.fntScoreboard1, 32, 48, HorizontalAlignment.Right, ScoreXSpacer, ScoreY, z, NewEntryColor);

            //Create the texts for the highscore lists, the most important one first
            List<HighscoreAggregate.HighscoreList> lists = scrGame.GameMode.GetHighscoreAggregate().HighscoreLists
                .OrderByDescending(l => l.HighscoreListType.TableImportanceValue())
                .ToList();

            for (int i = 0; i < lists.Count; i++)
            {
                // This centres the lists around x = 0. Three lists land at -230, 0 and 230; two
                // lists land at -115 and 115.
                float x = (i - (lists.Count - 1) * 0.5f) * ListXSpacer;

                AddText(lists[i].HighscoreListType.ToTypeNameGame(), ContentCentre.fntScoreboard1, 24, 36, HorizontalAlignment.Center, x, ListTitleY, z, Color.White);

                List<Highscore> entries = lists[i].Highscores;
                for (int j = 0; j < ListLength; j++)
                {
                    // The rows step down from 75: 75, 45, 15.
                    float y = ListEntryY - j * ListEntryYSpacer;

                    if (j < entries.Count)
                    {
                        // ReferenceEquals marks only the same Highscore instance. A different
                        // entry with the same name and score stays white.
                        Color color = ReferenceEquals(entries[j], highscore) ? NewEntryColor : EntryColor;

                        AddText((j + 1) + ". " + entries[j].Name, ContentCentre.fntScoreboard0, 16, 24, HorizontalAlignment.Left, x - ListEntryXSpacer, y, z, color);
                        AddText(entries[j].Score.ToString(), ContentCentre.fntScoreboard0, 16, 24, HorizontalAlignment.Right, x + ListEntryXSpacer, y, z, color);
                    }
                    else
                    {
                        AddText((j + 1) + ". -", ContentCentre.fntScoreboard0, 16, 24, HorizontalAlignment.Left, x - ListEntryXSpacer, y, z, EntryColor);
                    }
                }
            }
        }

        public void Destroy()
        {
            texts.ForEach(t => TextManager.RemoveText(t));
            texts.Clear();
        }

        public void Update()
        {
        }

        private void AddText(string displayText, BitmapFont font, float scale, float newLineDistance, HorizontalAlignment alignment, float x, float y, float z, Color color)
        {
            Text text = TextManager.AddText(displayText, font);
            // With Multiply, the colour is given as 0–1 factors, hence the division of each byte
            // by 255.
            text.ColorOperation = ColorOperation.Multiply;
            text.SetColor(color.R / 255f, color.G / 255f, color.B / 255f);
            text.HorizontalAlignment = alignment;
            text.Position = new Vector3(x, y, z);
            // Scale and Spacing are set to the same value so the letters keep their usual gaps.
            text.Scale = text.Spacing = scale;
            text.NewLineDistance = newLineDistance;

            texts.Add(text);
        }
    }
}
