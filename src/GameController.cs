/*
 * Runs a betting round on three dice with six faces. The player selects a chip value, places up to
 * six chips on face buttons, closes the bowl with onBtnXoc, then opens it through onBtnMo or one
 * of its three numbered variants. Each open handler calls Scroll to draw the roll, show its
 * sprites, settle the stakes and save the balance, then sets the dice angles and calls onBtnBack
 * to clear the table. Stakes live in betted and workingBalance and reach PlayerInfos.TOTAL_COIN
 * only inside Scroll. The result lists keep recent rolls, and one rule mode derives a die from the
 * previous roll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using HT.Common.Unity;

public class GameController : SingletonBehaviour<GameController> {
    public string RESOURCE_PATH;
	/// <summary>
	/// Raw draws for the current roll; in Scroll each is mapped through PlayerInfos.ResultList to a
	/// face index before it picks sprites, dice angles or payouts.
	/// </summary>
	private List<int> result = new List<int> ();
	/// <summary>
	/// Raw values of the last roll; under RULE 1 their sum seeds one die of the next roll.
	/// </summary>
	private List<int> preResult = new List<int>();
	/// <summary>
	/// Holds the roll before preResult, shifted along in Scroll.
	/// </summary>
	private List<int> pre2Result = new List<int>();
    private float[] startY = new float[3];

    /// <summary>
    /// Labels by face index, used only to build the bet summary text.
    /// </summary>
    private string[] bcNames = new[] { "Nai", "Bau", "Ga", "Ca", "Cua", "Tom" };
    /// <summary>
    /// Chip values indexed by moneyID; balances are displayed with a k suffix.
    /// </summary>
    public int[] moneyValues = new int[] { 10, 20, 50, 100, 200, 500 };
	/// <summary>
	/// Total staked per face index this round; cleared by onBtnBack.
	/// </summary>
	public int[] betted = new int[6];
    /// <summary>
    /// Marks faces already paid at double within one Scroll, so a face rolled again adds only its
    /// stake once more; reset by onBtnBack.
    /// </summary>
    private bool[] returnedOnWin = new bool[6];

    public static int LAYER_MAIN = 0;
    public static int LAYER_RESULT = 1;

    /// <summary>
    /// Base Euler angles per face index, applied to each die when the bowl opens.
    /// </summary>
    private Vector3[] _vResults = new[] { new Vector3(180, 0 , 0), new Vector3(0, 0, 270)
        , new Vector3(270, 0 , 0), new Vector3(0, 0, 0), new Vector3(0, 0, 90), new Vector3(90, 0, 0)};

    public Button BtnXoc;
    public Button BtnMo;
    public Button btnBack;
    public GameObject PanelResult;
    public Image[] imgResults;
    public float scrollSpeed;
    private float scrollY;
    private int indexResult;

    public GameObject PanelMenu;
    public GameObject panelSetting;
    public Button btnSetting;

    public Button btnSoundOn;
    public Button btnSoundOff;
    public Slider sliderTime;
    public Text textTime;
    public Button btnSettingOk;
    public HTSound mySound;
    public GameObject myMusic;
    public GameObject soundXocGo;
	/// <summary>
	/// Selected chip index into moneyValues; it starts at 2, so the 50 chip is preselected, and -1
	/// makes onBtnBetItem refuse chips.
	/// </summary>
	private int moneyID = 2;
    /// <summary>
    /// Starts true, so the first showMoney call hides the money objects.
    /// </summary>
    private bool isShowing = true;
    public Button[] btnMoneys;
    public Button[] btnBets;
    public Image[] imgMoneys;
    public int totalBet = 0;
    public Text textBalance;
    public Text textBets;
    public Text textWinLoss;
    public GameObject Bowl;
    // Use this for initialization
    private int _playCount;
    void Start() {
        _playCount = 0;
		// PlayerInfos is set up and its balance loaded here, before the balance text and any bet
		// read TOTAL_COIN.
		PlayerInfos.init ();
		PlayerInfos.loadBalance ();
        PlayerInfos.calDistemp();
        for(int i = 0 ; i < imgResults.Length; i++)
        {
            // Random.Range with int bounds excludes the upper bound, giving 0 to 5; the values are
            // copied into both history lists so RULE 1 has a previous roll on the first open.
            result.Add(Random.Range(0, 6));
			preResult.Add(0);
			pre2Result.Add(0);
        }
		for(int i = 0 ; i< imgResults.Length; i++)
		{
			preResult[i] = result[i];
			pre2Result[i] = preResult[i];
			// Startup sprites use the raw value; later rolls go through ResultList in Scroll.
			imgResults[i].sprite = Resources.Load<Sprite>(RESOURCE_PATH + "bc_" + result[i]);
		}

        btnBack.onClick.AddListener(onBtnBack);

        BtnXoc.onClick.AddListener(onBtnXoc);
        BtnMo.onClick.AddListener(onBtnMo);
        MoButtons[0].onClick.AddListener(onBtnMo0);
        MoButtons[1].onClick.AddListener(onBtnMo1);
        MoButtons[2].onClick.AddListener(onBtnMo2);

        btnSetting.onClick.AddListener(onBtnSetting);
        btnSettingOk.onClick.AddListener(onBtnSettingOK);
        btnSoundOn.onClick.AddListener(onBtnSoundOn);

        btnSoundOff.onClick.AddListener(onBtnSoundOff);
        scrollY = 0;
        // Space closes the bowl just like the shake button.
        HTKeyManager.Instance.add(KeyCode.Space, onBtnXoc);
        textBalance.text = string.Empty + PlayerInfos.TOTAL_COIN + "k";

        // Cached because every close and open plays bowl states through it.
        bowlAnimator = Bowl.GetComponent<Animator>();

        HTAds.SharedInstance.ShowAdsBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
        QuitButton.onClick.AddListener(Quit);

    }
    void LoadAndShowAds()
    {
        HTAds.SharedInstance.LoadAndShowInterestitalAd();
    }
    public void onBtnSelectMoney(int id)
    {
        mySound.playSoundBtn();
        print("Money: " + id);
        for (int i = 0; i < btnMoneys.Length; i++)
        {
            btnMoneys[i].image.color = Color.white;
        }
        btnMoneys[id].image.color = new Color32(211, 255, 0, 255);
        moneyID = id;
    }
    public Button QuitButton;
    public void Quit()
    {
        HTAds.SharedInstance.LoadAndShowInterestitalAd();
        PanelMenu.SetActive(true);
    }
    /// <summary>
    /// workingBalance is the balance for this round; it is taken from TOTAL_COIN only on the first chip
    /// placed.
    /// </summary>
    public void onBtnBetItem(int id)
    {
        // Later chips draw down this copy; TOTAL_COIN itself only changes when Scroll settles the
        // round.
        if(totalBetTime == 0)
        {
            workingBalance = PlayerInfos.TOTAL_COIN;
        }
        mySound.playSoundBtn();
		// Six chips at most (counts 0 to 5), one per imgMoneys entry; a chip the working balance
		// can't cover is dropped, e.g. with 100 left and the 50 chip selected, two chips fit and a
		// third would reach -50.
		if (totalBetTime > 5)
        {
            print("Cannot bet more!");
        }
        else if(moneyID != -1 && (workingBalance - moneyValues[moneyID] >= 0))
        {
            imgMoneys[totalBetTime].gameObject.SetActive(true);
            // The chip image is moved onto the face button, centred and tilted by 0 to 179
            // degrees.
            imgMoneys[totalBetTime].transform.SetParent(btnBets[id].transform);
            imgMoneys[totalBetTime].transform.localPosition = new Vector3(0, 0, 0);
            imgMoneys[totalBetTime].transform.localRotation = Quaternion.Euler(0, 0,Random.Range(0, 180));
            imgMoneys[totalBetTime].sprite = Resources.Load<Sprite>("m" + moneyID);
            totalBetTime++;
			betted [id] += moneyValues [moneyID];
            workingBalance -= moneyValues[moneyID];
			textBalance.text = string.Empty + workingBalance+"k";
        }
    }
	private int totalBetTime = 0;
    private long workingBalance;
    // Update is called once per frame
    void Update() {
        // Refreshed every frame so the label follows the slider.
        textTime.text = string.Empty + sliderTime.value + "s";
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Quit();
        }
    }
    public GameObject[] moneys;
    public void showMoney()
    {
        isShowing = !isShowing;
        for(int i = 0; i < moneys.Length; i++)
        {
            moneys[i].SetActive(isShowing);
        }
    }
    void onBtnSoundOn()
    {
        myMusic.SetActive(true);
        btnSoundOff.gameObject.SetActive(true);
        btnSoundOn.gameObject.SetActive(false);
    }
    void onBtnSoundOff()
    {
        myMusic.SetActive(false);
        btnSoundOff.gameObject.SetActive(false);
        btnSoundOn.gameObject.SetActive(true);
    }
    public void onBtnSetting()
    {
        panelSetting.SetActive(true);
        mySound.playSoundBtn();
    }
    public void onBtnSettingOK()
    {
        panelSetting.SetActive(false);
        mySound.playSoundBtn();
    }
    /// <summary>
    /// Runs after every open as well as from the back button: hides all chips, zeroes the chip
    /// count, stakes and paid flags, restores the stored balance display and unhighlights chip
    /// buttons; moneyID is left unchanged.
    /// </summary>
    public void onBtnBack()
    {
        for (int i = 0; i < imgMoneys.Length; i++)
        {
            imgMoneys[i].gameObject.SetActive(false);
        }
        totalBetTime = 0;
        for (int i = 0; i < 6; i++ )
        {
			betted[i] = 0;
            returnedOnWin[i] = false;
        }
		textBalance.text = string.Empty + PlayerInfos.TOTAL_COIN + "k";
        for (int i = 0; i < btnMoneys.Length; i++)
        {
            btnMoneys[i].image.color = Color.white;
        }
    }
	private Animator bowlAnimator;
    /// <summary>
    /// Swaps the shake button for the open button, closes the bowl and hides the last result panel.
    /// </summary>
    public void onBtnXoc()
	{
		BtnXoc.gameObject.SetActive (false);
		BtnMo.gameObject.SetActive (true);
		
		Bowl.SetActive (true);
		bowlAnimator.Play ("bowlClose");
		PanelResult.SetActive (false);
        BboyGameObject.SetActive(true);
	}

	public GameObject[] Dices;

	public Button[] MoButtons;
    public GameObject BboyGameObject;
    /// <summary>
    /// The numbered open handlers differ from onBtnMo only in the pair of raw values Scroll must
    /// avoid when PlayerInfos.LIMIT is 1: 0 and 1, 2 and 3, or 4 and 5.
    /// </summary>
    public void onBtnMo0()
    {
        Scroll(0, 1);
        // Each die gets its face's base angles plus a random yaw of 0 to 359 degrees; this must
        // follow Scroll, which writes the new result.
        Dices[0].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[0]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[1].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[1]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[2].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[2]]] + new Vector3(0, Random.Range(0, 360), 0);
        BtnMo.gameObject.SetActive(false);
        bowlAnimator.Play("bowlOpen");
        // Called after Scroll has read betted, so stakes are cleared only once the round is
        // settled.
        onBtnBack();
    }
    public void onBtnMo1()
    {
        Scroll(2, 3);
        Dices[0].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[0]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[1].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[1]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[2].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[2]]] + new Vector3(0, Random.Range(0, 360), 0);
        BtnMo.gameObject.SetActive(false);
        bowlAnimator.Play("bowlOpen");
        onBtnBack();
    }
    public void onBtnMo2()
    {
        Scroll(4, 5);
        Dices[0].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[0]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[1].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[1]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[2].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[2]]] + new Vector3(0, Random.Range(0, 360), 0);
        BtnMo.gameObject.SetActive(false);
        bowlAnimator.Play("bowlOpen");
        onBtnBack();
    }
	public void onBtnMo()
    {
        // Passing -1 for both means the LIMIT redraw loop only repeats on a draw of -1.
        Scroll(-1, -1);
        Dices[0].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[0]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[1].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[1]]] + new Vector3(0, Random.Range(0, 360), 0);
        Dices[2].transform.eulerAngles = _vResults[PlayerInfos.ResultList[result[2]]] + new Vector3(0, Random.Range(0, 360), 0);
        BtnMo.gameObject.SetActive(false);
        bowlAnimator.Play("bowlOpen");
        onBtnBack();
    }
    /// <summary>
    /// Draws the roll, displays it, settles all stakes into TOTAL_COIN and saves it.
    /// </summary>
    private void Scroll(int num1 = -1, int num2 = -1)
    {
        Debug.Log("Limit: " + PlayerInfos.LIMIT);
        Debug.Log("Rule: " + PlayerInfos.RULE);
        BboyGameObject.SetActive(false);
        string bettedString = string.Empty;
        for (int i = 0; i < 6; i++)
        {
            // Only faces with a stake appear, e.g. betted[2] = 50 adds the third label followed by
            // 50k.
            if (betted[i] != 0)
                bettedString += bcNames[i] + " " + betted[i] + "k ";
        }
        textBets.text = bettedString;

        // Under RULE 1, one die picked by Random.Range(0, 3) is set from the previous roll and the
        // other two are drawn normally: e.g. preResult 1, 4, 5 and Pair[0] = 2 give (10 + 2) % 6 =
        // 0.
        if (PlayerInfos.RULE == 1)
        {
            print("Rule 4: ");
            string tempString = string.Empty;
            int sum = 0;
            tempString += "\n";
            foreach (var v in preResult)
            {
                tempString += v;
                sum += v;
            }
            int index = Random.Range(0, 3);
            result[index] = (sum + PlayerInfos.Pair[0]) % 6;
            tempString += " index: " + index + " Result " + result[index];
            Debug.Log(tempString);
            for (int i = 0; i < result.Count; i++)
            {
                if (i != index)
                    result[i] = PlayerInfos.getRandom();
            }
        }
        else
        {
            for (int i = 0; i < result.Count; i++)
            {
                result[i] = PlayerInfos.getRandom();
                // With LIMIT 1, a draw equal to either excluded value is redrawn until it differs.
                if (PlayerInfos.LIMIT == 1)
                {
                    while (result[i] == num1 || result[i] == num2)
                    {
                        result[i] = PlayerInfos.getRandom();
                    }
                }
            }
        }
        // History shifts after the draw, so during the draw preResult still holds the previous
        // roll.
        for (int i = 0; i < imgResults.Length; i++)
        {
            pre2Result[i] = preResult[i];
            preResult[i] = result[i];
        }

        for (int i = 0; i < imgResults.Length; i++)
        {
            imgResults[i].gameObject.SetActive(true);
            imgResults[i].sprite = Resources.Load<Sprite>(RESOURCE_PATH + "bc_" + PlayerInfos.ResultList[result[i]]);
        }
        int totalbet = 0;
        for (int i = 0; i < 6; i++)
        {
            totalbet += betted[i];
        }
        print("total bet: " + totalbet);
        int totalWin = 0;
        
        // Needs at least three result entries. A face's first hit returns its stake doubled, later
        // hits of the same face add the stake once more: 50 on a face rolled twice gives 100 + 50
        // = 150 against 50 staked, net +100; faces not rolled lose their stake.
        for (int i = 0; i < 3; i++)
        {
            if (returnedOnWin[PlayerInfos.ResultList[result[i]]]) 
                totalWin += betted[PlayerInfos.ResultList[result[i]]];
            else 
                totalWin += betted[PlayerInfos.ResultList[result[i]]] * 2;
            returnedOnWin[PlayerInfos.ResultList[result[i]]] = true;
        }
        // A positive net gets the first label, zero or negative the second; a round with no stake
        // then blanks it.
        if (totalWin - totalbet > 0)
        {
            textWinLoss.text = "Thắng: " + (totalWin - totalbet);
        }
        else
        {
            textWinLoss.text = "Thua: " + (totalWin - totalbet);
        }
        // With no stake the shake button returns at once; otherwise it returns when
        // HideResultPanel closes the panel that appears 1.5 s later.
        if(totalbet == 0)
        {
            textWinLoss.text = string.Empty;
            BtnXoc.gameObject.SetActive(true);
            Debug.Log("count: " + _playCount);
            _playCount++;
            // The interstitial loads when the count reaches 9 and shows at 10, after which the
            // count restarts at 0.
            if ((_playCount + 1) % 10 == 0)
            {
                HTAds.SharedInstance.LoadInterestitialAd();
            }
            if (_playCount % 10 == 0)
            {
                HTAds.SharedInstance.ShowInterestialAd();
                _playCount = 0;
            }
        }
        else {
            Debug.Log("count: " + _playCount);
            StartCoroutine(ShowPanelResult());
            _playCount++;
            if ((_playCount + 1) % 10 == 0)
            {
                HTAds.SharedInstance.LoadInterestitialAd();
            }
            if (_playCount % 10 == 0)
            {
                HTAds.SharedInstance.ShowInterestialAd();
                _playCount = 0;
            }
        }
        // Net result goes into the stored balance, floored at zero, then is saved.
        PlayerInfos.TOTAL_COIN += totalWin - totalbet;
        if (PlayerInfos.TOTAL_COIN < 0) PlayerInfos.TOTAL_COIN = 0;
		PlayerInfos.saveBalance ();
    }
    IEnumerator ShowPanelResult()
    {
        yield return new WaitForSeconds(1.5f);
        pannelResult.SetActive(true);
    }
    public void HideResultPanel()
    {
        pannelResult.SetActive(false);
        BtnXoc.gameObject.SetActive(true);
    }
    public GameObject pannelResult;

    public void ReFreshBalance()
    {
        textBalance.text = string.Empty + PlayerInfos.TOTAL_COIN + "k";
    }
}

/// <summary>
/// Serializable with a public field so JsonUtility can fill result from a JSON object whose result
/// key holds a number array.
/// </summary>
[System.Serializable]
public class HTConfig {
    public List<long> result;
    public HTConfig(List<long> result) {
        this.result = result;
    }

    public static HTConfig CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<HTConfig>(jsonString);
    }
}
