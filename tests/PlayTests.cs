/*
 * Drives the InGame board through ExampleHost's text commands and asserts on the screen text they
 * return, on game singletons and on Host.Errors. Solve finds, by backtracking, a drag path for
 * each answer over the board's free blocks. Drag turns such a path into item names, and SolveLevel
 * chains both for the current level. Tests that shorten ExampleHost.StepSeconds restore it in a
 * finally block, so later tests keep the normal step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Playing a level on the InGame board: words, reset, hints, clearing (jobs 6 to 9), and every
/// shipped level solved by dragging.
/// </summary>
public class PlayTests {
    /// <summary>A fresh English start with saved progress at (stage, level), then that level's button.</summary>
    internal static string Enter(int stage, int level) {
        // The first start only creates the data folder and the manager that writes progress; the
        // second start on the same folder makes the game read that progress while it boots.
        string data = Game.Start();
        Singleton<PlayerPrefsManager>.Instance.SetLastStageLevel(stage, level);
        Game.Start(dataPath: data);
        Game.Do("tap Start");
        // Level buttons are named Level, Level#2, Level#3 and so on, so level index 2 taps
        // Level#3.
        return Game.Do("tap Level" + (level == 0 ? "" : "#" + (level + 1)));
    }

    static ExampleBlock[] Board() {
        return UnityEngine.Object.FindObjectOfType<SolvingArea>().GetComponentsInChildren<ExampleBlock>();
    }

    /// <summary>The board's blocks at the given (x, y) cells, in that order.</summary>
    static ExampleBlock[] At(params (int x, int y)[] cells) {
        // First throws when no block sits at a cell, so a wrong coordinate fails the test at once.
        return cells.Select(c => Board().First(b => b.myPos.x == c.x && b.myPos.y == c.y)).ToArray();
    }

    static string Drag(IEnumerable<ExampleBlock> path) {
        List<(string name, GameObject go)> items = ExampleHost.Items();
        // Each block is reached through the item whose parent is that block's transform, because
        // the drag command takes item names.
        return Game.Do("drag " + string.Join(" ", path.Select(b => items.First(i => i.go.transform.parent == b.transform).name)));
    }

    /// <summary>A path for each answer, together using each free block once, or null.</summary>
    static List<ExampleBlock[]> Solve(string[] answers) {
        ExampleBlock[] blocks = Board().Where(b => !b.isDone).ToArray();
        HashSet<ExampleBlock> used = new HashSet<ExampleBlock>();
        Stack<ExampleBlock[]> found = new Stack<ExampleBlock[]>();
        // Trace builds the path for answer w one letter at a time; used holds the blocks taken by
        // this answer and the earlier ones, so no block serves twice.
        bool Trace(int w, List<ExampleBlock> path) {
            if (w == answers.Length) return true;
            // A finished word is pushed and the next answer starts from an empty path; if the
            // later answers fail, the word is popped and the caller tries another block.
            if (path.Count == answers[w].Length) {
                found.Push(path.ToArray());
                if (Trace(w + 1, new List<ExampleBlock>())) return true;
                found.Pop();
                return false;
            }
            ExampleBlock prev = path.LastOrDefault();
            foreach (ExampleBlock b in blocks) {
                if (used.Contains(b) || b.myText != answers[w][path.Count].ToString()) continue;
                // Consecutive blocks may differ by at most one in x and in y, diagonals included:
                // (1,1) to (2,2) passes, (0,0) to (0,2) is skipped.
                if (prev != null && (Math.Abs(prev.myPos.x - b.myPos.x) > 1 || Math.Abs(prev.myPos.y - b.myPos.y) > 1)) continue;
                used.Add(b);
                path.Add(b);
                if (Trace(w, path)) return true;
                used.Remove(b);
                path.RemoveAt(path.Count - 1);
            }
            return false;
        }
        // A Stack enumerates the newest entry first, so Reverse restores answer order; with no
        // full assignment Solve gives null.
        return Trace(0, new List<ExampleBlock>()) ? found.Reverse().ToList() : null;
    }

    internal static string SolveLevel() {
        string screen = null;
        foreach (ExampleBlock[] p in Solve(Singleton<StageMapManager>.Instance.GetAnswer(GlobalValue.currStageIdx, GlobalValue.currLevelIdx))) screen = Drag(p);
        return screen;
    }

    /// <summary>
    /// Level index 2 is shown as LEVEL 3. The wrong word GOD is dragged three times: the first drag
    /// shows no rule message, the third does, and none of its blocks becomes done.
    /// </summary>
    [Fact]
    public void RightWordFillsItsCellsWrongOneShakesFarBlockIsSkippedAndRepeatsShowRule() {
        Assert.Contains("LevelText \"LEVEL 3\"", Enter(0, 2));
        ExampleBlock[] god = At((0, 0), (1, 0), (2, 0));
        Assert.DoesNotContain("That word is not an answer", Drag(god));
        Drag(god);
        Assert.Contains("That word is not an answer", Drag(god));
        Assert.All(god, b => Assert.False(b.isDone));

        ExampleBlock[] dog = At((2, 0), (1, 0), (0, 0));
        ExampleBlock far = At((0, 2))[0];
        // The block at (0,2) is two cells from the D at (2,0) in both x and y, so the drag skips
        // it and still spells DOG.
        Drag(new[] { dog[0], far, dog[1], dog[2] });
        AnswerCellRoot cells = GameObject.Find("Answers").GetComponentsInChildren<AnswerCellRoot>().First(c => c.myAnswer == "DOG");
        for (int i = 0; i < 3; i++) Assert.Equal(cells.cellList[i].transform.position, dog[i].transform.position);
        Assert.False(far.isDone);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// This six-block drag on level index 18 of stage 0 leaves no answer that can be made, which
    /// sets isJumping in the Reset animator's private bools table.
    /// </summary>
    [Fact]
    public void StuckBoardMakesResetJumpThenResetFreesEveryBlock() {
        Enter(0, 18);
        Animator reset = ExampleHost.Find("Reset").GetComponent<Animator>();
        Drag(At((2, 3), (2, 2), (1, 2), (1, 1), (2, 1), (3, 0)));
        Assert.True(Build.Get<Dictionary<string, bool>>(reset, "bools")["isJumping"]);
        // A 0.1 second step lets Reset be tapped while the toast is still sliding in.
        float step = ExampleHost.StepSeconds;
        ExampleHost.StepSeconds = 0.1f;
        try {
            // Reset is tapped while the toast still slides in; the toast stays hidden after it.
            Assert.Contains("No answer can be made now", Drag(At((0, 0), (1, 0))));
            Game.Do("tap Reset");
        } finally {
            ExampleHost.StepSeconds = step;
        }
        Game.Do("wait 1");
        Assert.Equal(Vector2.zero, UnityEngine.Object.FindObjectOfType<Toast>().GetComponent<RectTransform>().anchoredPosition);
        Assert.False(Build.Get<Dictionary<string, bool>>(reset, "bools")["isJumping"]);
        Assert.All(Board(), b => Assert.False(b.isDone));
        Assert.Contains("[Next]", SolveLevel());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// At level index 1 the hint costs 60 coins and leaves 140, and the letter B shows in a cell;
    /// re-entering Level#2 keeps that letter.
    /// </summary>
    [Fact]
    public void HintOpensOneLetterForSixtyCoinsAndKeepsItOnTheFurthestLevel() {
        Enter(0, 1);
        Game.Do("tap Hint");
        string screen = Game.Do("tap Buy");
        Assert.Contains("coinText \"140\"", screen);
        Assert.Contains("Cell \"B\"", screen);
        Game.Do("back");
        Assert.Contains("Cell \"B\"", Game.Do("tap Level#2"));

        // 59 coins is one short of the hint price.
        Singleton<PlayerPrefsManager>.Instance.SetCoin(59);
        Game.Do("back");
        Game.Do("tap Level#2");
        Assert.Contains("Not enough coins", Game.Do("tap Hint"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Clearing level index 1, the furthest saved level, pays 5 coins to reach 205 and saves (0,
    /// 2); replaying the first level then pays 0, and coins stay at 205.
    /// </summary>
    [Fact]
    public void ClearingTheFurthestLevelPaysAndSavesReplayingPaysNothing() {
        Enter(0, 1);
        SolveLevel();
        string screen = Game.Do("wait 2");
        Assert.Contains("clearCostText \"5\"", screen);
        Assert.Contains("coinText \"205\"", screen);
        Assert.True(Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel() == new StageLevel(0, 2));
        Assert.Contains("LevelText \"LEVEL 3\"", Game.Do("tap Next"));

        Game.Do("back");
        Game.Do("tap Level");
        SolveLevel();
        screen = Game.Do("wait 3");
        Assert.Contains("clearCostText \"0\"", screen);
        Assert.Contains("coinText \"205\"", screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LastLevelOfAStageOpensTheNextStageAndTheLastStageIsAllClear() {
        Enter(0, 18);
        SolveLevel();
        Assert.Contains("stageText \"Stage 2\"", Game.Do("wait 0.5"));
        // The first Skip tap still leaves a Skip button; the second tap, on 0.1 second steps,
        // removes it.
        Assert.Contains("[Skip]", Game.Do("tap Skip"));
        float step = ExampleHost.StepSeconds;
        ExampleHost.StepSeconds = 0.1f;
        try {
            Assert.DoesNotContain("[Skip]", Game.Do("tap Skip"));
            Game.Do("tap Shop");
        } finally {
            ExampleHost.StepSeconds = step;
        }
        // The shop, opened before the skipped popup's auto-hide delay ran out, stays open.
        Assert.Contains("ShopPopupTitle", Game.Do("wait 3"));
        Game.Do("back");
        Assert.Contains("coinText \"220\"", ExampleHost.Screen());
        Assert.Contains("stageNameText \"Stage 2\"", Game.Do("tap Next"));
        Assert.Equal("SelectStage", Host.SceneName);

        Enter(4, 1);
        SolveLevel();
        Assert.Contains("nextLevelValue \"Unknown\"", Game.Do("wait 2"));
        // Console output is captured around the Install tap to find the store URL line, and it is
        // restored even if the tap throws.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { Game.Do("tap Install"); } finally { Console.SetOut(console); }
        Assert.Contains("[URL] https://play.google.com/store/apps/", printed.ToString());
        Game.Do("tap Next");
        Assert.Equal("SelectStage", Host.SceneName);

        // Replaying stage 4's last level after the all clear unlocks no stage.
        Game.Do("tap Prev");
        Assert.Contains("stageNameText \"Stage 4\"", Game.Do("tap Prev"));
        Game.Do("tap Start");
        Game.Do("tap Level#2");
        SolveLevel();
        Assert.DoesNotContain("stageText", Game.Do("wait 2"));
        // Restarting on the same data folder checks that the all clear flag was written to
        // storage.
        Game.Start(dataPath: Host.DataPath);
        Assert.True(Singleton<PlayerPrefsManager>.Instance.GetAllClear());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Each level is opened directly by setting the current indices and loading InGame; one frame
    /// then runs so the board exists before Solve reads it.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.English, null)]
    [InlineData(SystemLanguage.Korean, "Korean")]
    [InlineData(SystemLanguage.Japanese, "Japanese")]
    public void EveryShippedLevelIsSolvedByDraggingItsAnswers(SystemLanguage language, string country) {
        Game.Start(language);
        if (country != null) Game.Do("tap " + country);
        float step = ExampleHost.StepSeconds;
        ExampleHost.StepSeconds = 0.1f;
        try {
            List<List<LevelInfo>> stages = Singleton<StageMapManager>.Instance.stageList;
            for (int s = 0; s < stages.Count; s++) {
                for (int l = 0; l < stages[s].Count; l++) {
                    GlobalValue.currStageIdx = s;
                    GlobalValue.currLevelIdx = l;
                    SceneManager.LoadScene("InGame");
                    Host.Frames(1);
                    List<ExampleBlock[]> paths = Solve(stages[s][l].answers);
                    Assert.True(paths != null, language + " stage " + s + " level " + (l + 1) + " cannot be solved");
                    paths.ForEach(p => Drag(p));
                    Assert.False(Singleton<InGameController>.Instance.isPlaying, language + " stage " + s + " level " + (l + 1) + " not cleared");
                }
            }
        } finally {
            ExampleHost.StepSeconds = step;
        }
        Assert.Empty(Host.Errors);
    }
}
