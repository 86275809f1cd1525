/*
 * Checks the game by driving Program like a player: each test writes its own PlayerPrefs file,
 * rebuilds the scene, runs typed lines and reads the printed output and the fields of
 * GameController. Money is compared through the balance text, and rolls are read back from the
 * sprite names of the result images.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the scene that the start builds, one test for each thing a player does,
/// then the rules that those rest on. Each test starts the game anew with its own saved prefs.
/// </summary>
public class GameTests {
    static GameController start(string prefs = "")
    {
        // Overwriting the file before Build means each test starts from only the prefs it names.
        File.WriteAllText("PlayerPrefs.txt", prefs);
        return Program.Build();
    }

    /// <summary>
    /// Runs the typed lines and gives what the game printed.
    /// </summary>
    static string run(params string[] lines)
    {
        var printed = new StringWriter();
        // Both Debug.Log lines and "cannot" lines go to this writer; the redirect remains until
        // the next call.
        System.Console.SetOut(printed);
        foreach (string line in lines)
        {
            Program.Run(line);
        }
        return printed.ToString();
    }

    static int[] results(GameController game)
    {
        // A sprite named bc_4 gives symbol 4.
        return game.imgResults.Select(image => int.Parse(image.sprite.name.Substring("bc_".Length))).ToArray();
    }

    [Fact]
    public void StartShowsTheBalanceAndTheResults()
    {
        GameController game = start();
        Assert.Equal("1000k", game.textBalance.text);
        Assert.All(results(game), symbol => Assert.InRange(symbol, 0, 5));
    }

    [Fact]
    public void ChoosingAChipHighlightsItAloneAndSetsTheBet()
    {
        GameController game = start();
        Assert.Contains("sound: soundBtn", run("click btnMoneys3", "click btnMoneys1", "click btnBets0"));
        // Only chip 1 is left off white, so choosing another chip clears the earlier highlight.
        Assert.Equal(new[] { false, true, false, false, false, false }, game.btnMoneys.Select(chip => !chip.image.color.Equals(Color.white)));
        // Chip 1 stakes 20 on slot 0.
        Assert.Equal(20, game.betted[0]);
    }

    [Fact]
    public void BettingPlacesTheChipAndRefusesWhatItCannotTake()
    {
        GameController game = start("TOTAL_COIN=100");
        // With 100k, chip 4 is refused and slot 2 stays empty.
        run("click btnMoneys4", "click btnBets2");
        Assert.Equal(0, game.betted[2]);
        run("click btnMoneys0", "click btnBets2");
        Assert.Same(game.btnBets[2].transform, game.imgMoneys[0].transform.parent);
        Assert.True(game.imgMoneys[0].gameObject.activeSelf);
        Assert.Equal("m0", game.imgMoneys[0].sprite.name);
        // Chip 0 costs 10: 100 becomes 90.
        Assert.Equal("90k", game.textBalance.text);
        Assert.Contains("Cannot bet more!", run(Enumerable.Repeat("click btnBets4", 6).ToArray()));
        // Five chips of 10 bring the slot to 50 and the sixth is refused, leaving 90 - 50 = 40.
        Assert.Equal(50, game.betted[4]);
        Assert.Equal("40k", game.textBalance.text);
        run("click btnBack");
        // Back returns both stakes: 40 + 10 + 50 = 100.
        Assert.Equal("100k", game.textBalance.text);
        Assert.All(game.imgMoneys, chip => Assert.False(chip.gameObject.activeSelf));
    }

    [Fact]
    public void ShakingByButtonOrSpaceClosesTheBowl()
    {
        foreach (string shake in new[] { "click BtnXoc", "key Space" })
        {
            GameController game = start();
            Assert.Contains("sound: soundShake", run(shake));
            Assert.True(game.BtnMo.gameObject.activeSelf);
            Assert.False(game.BtnXoc.gameObject.activeSelf);
            Assert.True(game.BboyGameObject.activeSelf);
            Assert.All(game.Dices, dice => Assert.False(dice.activeSelf));
        }
    }

    [Fact]
    public void OpeningPaysTheBetsSavesTheBalanceAndShowsTheResult()
    {
        GameController game = start();
        run("click btnMoneys0", "click btnBets0", "click btnBets0", "click btnMoneys2", "click btnBets3", "click BtnXoc", "click BtnMo");
        int[] bets = { 20, 0, 0, 50, 0, 0 };
        int[] rolled = results(game);
        // Each rolled symbol pays its stake times (count + 1), minus the 70 staked; rolling 3, 3,
        // 0 gives 50*3 + 20*2 - 70 = 120.
        int net = Enumerable.Range(0, 6).Where(rolled.Contains).Sum(symbol => bets[symbol] * (rolled.Count(r => r == symbol) + 1)) - 70;
        Assert.Equal(1000 + net + "k", game.textBalance.text);
        Assert.All(game.betted, bet => Assert.Equal(0, bet));
        Assert.All(game.imgMoneys, chip => Assert.False(chip.gameObject.activeSelf));
        // The result panel shows between 70 and 75 frames after opening.
        run("wait 1.4");
        Assert.False(game.pannelResult.activeSelf);
        run("wait 0.1");
        Assert.True(game.pannelResult.activeSelf);
        Assert.Equal((net > 0 ? "Thắng: " : "Thua: ") + net, game.textWinLoss.text);
        run("click btnCloseResult");
        Assert.True(game.BtnXoc.gameObject.activeSelf);
        // A fresh Build reads the saved balance back.
        Assert.Equal(1000 + net + "k", Program.Build().textBalance.text);
    }

    [Fact]
    public void TheSavedRulesSteerTheRoll()
    {
        GameController game = start("LIMIT=1");
        for (int round = 0; round < 20; round++)
        {
            run("click MoButtons0");
            // With LIMIT=1, no result is 0 or 1 in any of the 20 rounds.
            Assert.DoesNotContain(results(game), symbol => symbol < 2);
        }
        game = start("RULE=1\nPair=4");
        for (int round = 0; round < 20; round++)
        {
            // The forced symbol is (sum of the previous results + 4) mod 6, so previous rolls of
            // 1, 2, 5 force (8 + 4) % 6 = 0.
            int forced = (results(game).Sum() + 4) % 6;
            run("click MoButtons1");
            Assert.Contains(forced, results(game));
        }
    }

    [Fact]
    public void SettingsMusicAndChipsShowAndHide()
    {
        GameController game = start();
        Assert.Contains("sound: soundBtn", run("click btnSetting", "slide 3", "click btnSoundOff"));
        Assert.True(game.panelSetting.activeSelf);
        Assert.Equal("3s", game.textTime.text);
        Assert.False(game.myMusic.activeSelf);
        Assert.False(game.btnSoundOff.gameObject.activeSelf);
        run("click btnSoundOn", "click btnSettingOk");
        Assert.True(game.myMusic.activeSelf);
        Assert.False(game.btnSoundOn.gameObject.activeSelf);
        Assert.False(game.panelSetting.activeSelf);
        run("click btnShowMoney");
        Assert.All(game.moneys, chip => Assert.False(chip.activeSelf));
        run("click btnShowMoney");
        Assert.All(game.moneys, chip => Assert.True(chip.activeSelf));
    }

    [Fact]
    public void QuitShowsTheMenuAndEveryTenthRoundShowsAnInterstitial()
    {
        foreach (string quit in new[] { "key Escape", "click QuitButton" })
        {
            GameController quitting = start();
            run("click btnMoneys0", "click btnBets0");
            Assert.Contains("ad: interstitial shown", run(quit));
            Assert.True(quitting.PanelMenu.activeSelf);
            run("click btnPlay");
            Assert.False(quitting.PanelMenu.activeSelf);
            Assert.Equal("1000k", quitting.textBalance.text);
        }
        GameController game = start();
        for (int round = 1; round <= 10; round++)
        {
            string printed = run("click BtnXoc", "click BtnMo");
            Assert.True(game.BtnXoc.gameObject.activeSelf);
            // Round 9 loads the interstitial and round 10 shows it.
            Assert.Equal(round == 9, printed.Contains("interstitial loaded"));
            Assert.Equal(round == 10, printed.Contains("interstitial shown"));
        }
    }

    [Fact]
    public void TheShakeMovesTheCameraAndPutsItBack()
    {
        start();
        Vector3 before = Camera.main.transform.position;
        run("click BtnXoc", "wait 0.1");
        Vector3 shaken = Camera.main.transform.position;
        Assert.NotEqual(before, shaken);
        // After five frames, the shake keeps x within 0.1 of the start.
        Assert.InRange(shaken.x - before.x, -0.1f, 0.1f);
        run("wait 1");
        Assert.Equal(before, Camera.main.transform.position);
        // Two shakes in a row still leave the camera back at its start.
        run("key Space", "wait 0.1", "key Space", "wait 1");
        Assert.Equal(before, Camera.main.transform.position);
    }

    [Fact]
    public void ConfigReadsItsResultList()
    {
        Assert.Equal(new long[] { 1, 5, 2 }, HTConfig.CreateFromJSON("{\"result\":[1,5,2]}").result);
    }
}
