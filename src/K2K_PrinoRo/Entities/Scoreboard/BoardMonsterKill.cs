/*
 * Shows on the scoreboard the team's current score against the highest score in any highscore
 * list, with that entry's name below it. The five labels are placed once in the constructor,
 * relative to the scoreboard's position at that moment. Update re-reads the current highscore and
 * searches the lists every time it is called. Destroy removes the five labels.
 */
using System.Linq;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Others;
using Killerdata.Domain.Entities;

namespace K2K_PrinoRo.Entities.Scoreboard
{
    /// <summary>
    /// The scoreboard in Monster kill: the team's score against the best listed highscore.
    /// </summary>
    public class BoardMonsterKill : IScoreboardContent
    {
        private const float LabelX = 65;
        private const float ScoreY = 30;
        private const float BestY = 0;
        private const float BestNameY = -30;

        private readonly Color BestColor = new Color(1f, 0.6f, 0f);

        private Scoreboard scoreboard;
        private Text labelScoreCaption;
        private Text labelScore;
        private Text labelBestCaption;
        private Text labelBest;
        private Text labelBestName;

        public BoardMonsterKill(Scoreboard scoreboard)
        {
            this.scoreboard = scoreboard;

            labelScoreCaption = AddLabel("score", -LabelX, ScoreY, HorizontalAlignment.Left, Color.White);
            labelScore = AddLabel("0", LabelX, ScoreY, HorizontalAlignment.Right, Color.White);
            labelBestCaption = AddLabel("best", -LabelX, BestY, HorizontalAlignment.Left, BestColor);
            labelBest = AddLabel("-", LabelX, BestY, HorizontalAlignment.Right, BestColor);
            labelBestName = AddLabel("", 0, BestNameY, HorizontalAlignment.Center, BestColor);
        }

        public void Destroy()
        {
            TextManager.RemoveText(labelScoreCaption);
            TextManager.RemoveText(labelScore);
            TextManager.RemoveText(labelBestCaption);
            TextManager.RemoveText(labelBest);
            TextManager.RemoveText(labelBestName);
        }

        public void Update()
        {
            int score = scoreboard.ScrGame.GameMode.GetCurrentHighscore().Score;
            labelScore.DisplayText = score.ToString();

            // This is null when every list is empty.
            Highscore best = FindBestListedHighscore();
            if (best != null)
            {
                labelBest.DisplayText = best.Score.ToString();
                labelBestName.DisplayText = best.Name;
            }
            else
            {
                labelBest.DisplayText = "-";
                labelBestName.DisplayText = string.Empty;
            }

            // The score shines when it passes the best listed one
            bool passedBest = best == null ? score > 0 : score > best.Score;
            Color scoreColor = passedBest ? BestColor : Color.White;
            labelScore.SetColor(scoreColor.R / 255f, scoreColor.G / 255f, scoreColor.B / 255f);
        }

        private Highscore FindBestListedHighscore()
        {
            // All lists are flattened and the single highest score is taken. OrderByDescending is
            // stable, so on a tie the first one in list order wins.
            return scoreboard.ScrGame.GameMode.GetHighscoreAggregate().HighscoreLists
                .SelectMany(l => l.Highscores)
                .OrderByDescending(h => h.Score)
                .FirstOrDefault();
        }

        private Text AddLabel(string displayText, float relativeX, float relativeY, HorizontalAlignment alignment, Color color)
        {
            Text label = TextManager.AddText(displayText, ContentCentre.fntScoreboard0);
            // The labels are not attached to the scoreboard, so they stay where they were placed.
            // They sit 0.1 above it in Z.
            label.Position = new Vector3(scoreboard.X + relativeX, scoreboard.Y + relativeY, scoreboard.Z + .1f);
            label.HorizontalAlignment = alignment;
            label.SetColor(color.R / 255f, color.G / 255f, color.B / 255f);
            label.Scale = label.Spacing = 16;
            label.NewLineDistance = 24;
            return label;
        }
    }
}
