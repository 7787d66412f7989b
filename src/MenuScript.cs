/*
 * Drives the menu and dialog layer of a billiards scene built on Unity UI. On Start it reads five
 * settings from PlayerPrefs (sound, cloth choice and three ray objects), applies them to the audio
 * listener, the table materials and the ray objects, and hides the play-time bars. The menu bar,
 * play bar and score-bar icons are swapped by OpenMenu, CloseMenu, BackMenu and Play, while at
 * most one of four dialogs (settings 0, stats 1, help 2, info 3) is open at a time, tracked in
 * pagemenu. Whenever StatoP is active, every menu or dialog change is reported to Gcontrol with
 * SendMessage("MsgMenu", bool), so the order of close and open calls decides which value Gcontrol
 * receives last. The help dialog is a two-level page tree addressed by helpPage = n + helpLevl*10,
 * and SaveSettings writes the settings back and re-applies them the same way Start does.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
	/// <summary>
	/// Its active state is read everywhere as "a game is running": it decides whether Gcontrol is
	/// sent MsgMenu, whether CloseMenu may close the menu, and whether the menu shows Stop or Exit.
	/// Play is the method here that activates it.
	/// </summary>
	public GameObject StatoP;
	/// <summary>
	/// Receives string-based SendMessage calls ("MsgMenu" and "Welcome"), so the receiving method
	/// names must match those strings exactly. SendMessage by default also requires some component
	/// on this object to handle each name.
	/// </summary>
	public GameObject Gcontrol;

	/// <summary>
	/// Cached sound setting from the "Sounds" key: any value above 0 means full volume, 0 or less
	/// means muted.
	/// </summary>
	private int Snds; 
	/// <summary>
	/// Cached cloth setting from the "TCloth" key: above 0 selects tappeto2/sponda2, otherwise
	/// tappeto1/sponda1.
	/// </summary>
	private int Clth;

	public GameObject StartBar;
	public Image startPlay;

	/// <summary>
	/// While the menu is open scoreBack is shown and scoreMore is hidden; closing the menu reverses
	/// the pair.
	/// </summary>
	public GameObject ScoreBar;
	public Image scoreBall;
	public Image scoreMore;
	public Image scoreBack;

	public GameObject PlayBar;
	public GameObject MenuBar;
	public GameObject MenuExit;
	public GameObject MenuStop;
	public GameObject exitB;
	public GameObject statsB;
	public GameObject settingsB;

	/// <summary>
	/// Shared backdrop for the settings, stats and info dialogs; the help dialog is a separate
	/// object and never touches it.
	/// </summary>
	public Image Dialog;
	public GameObject settForm;
	public GameObject okSett;
	public Toggle checkSound;
	/// <summary>
	/// The two cloth toggles work as a pair: OpenDialog turns exactly one on, and SaveSettings
	/// reads only checkClth2.
	/// </summary>
	public Toggle checkClth1;
	public Toggle checkClth2;
	/// <summary>
	/// checkRay1, checkRay2 and checkRay3 map in order to RayA/rayA, RayB/rayB and RayC/rayC.
	/// </summary>
	public Toggle checkRay1;
	public Toggle checkRay2;
	public Toggle checkRay3;
	public GameObject rayA;
	public GameObject rayB;
	public GameObject rayC;
	public GameObject bed;
	public GameObject cushion1;
	public GameObject cushion2;
	/// <summary>
	/// Materials come in two sets, tappeto1 with sponda1 and tappeto2 with sponda2, and are always
	/// applied as a set to bed and both cushions.
	/// </summary>
	public Material tappeto1;
	public Material tappeto2;
	public Material sponda1;
	public Material sponda2;

	/// <summary>
	/// These initial values are replaced in Start by the stored ones, which also default to 1, so a
	/// first run shows all three ray objects.
	/// </summary>
	private int RayA = 1;
	private int RayB = 1;
	private int RayC = 1;

	/// <summary>
	/// Root of the stats dialog, which has five rows of Score, GameP, Point and Accy texts filled
	/// from the same-named PlayerPrefs keys.
	/// </summary>
	public GameObject statTable;
	public Text Score1;
	public Text Score2;
	public Text Score3;
	public Text Score4;
	public Text Score5;
	public Text GameP1;
	public Text GameP2;
	public Text GameP3;
	public Text GameP4;
	public Text GameP5;
	public Text Point1;
	public Text Point2;
	public Text Point3;
	public Text Point4;
	public Text Point5;
	public Text Accy1;
	public Text Accy2;
	public Text Accy3;
	public Text Accy4;
	public Text Accy5;

	public Image infoLogo;
	public Text infoCopyright;

	/// <summary>
	/// Number of the help page last requested: 0 is the top page, 4 to 6 are section pages and
	/// two-digit values such as 53 are detail pages.
	/// </summary>
	private int helpPage;
	/// <summary>
	/// Current help section (0, 4, 5 or 6), set by the section pages and multiplied by 10 in
	/// OpenHelpPage to address that section's detail pages.
	/// </summary>
	private int helpLevl;
	public GameObject helpB;
	public GameObject helpDialog;
	public GameObject helpBackTop;
	public Text helpTitle;
	public Text helpPar1;
	public Text helpLink1;
	public Text helpLink2;
	public Text helpLink3;
	public Text helpLink4;
	public Text helpLink5;
	public Text helpLink6;
	public Image helpImg;
	public Image helpImg2;
	public Image helpImg4;
	public Image helpImg6;
	/// <summary>
	/// Sprites placed on the help detail pages by OpenHelpPage; help526 is used on both page 52 and
	/// page 56.
	/// </summary>
	public Sprite help422;
	public Sprite help424;
	public Sprite help426;
	public Sprite help432;
	public Sprite help434;
	public Sprite help442;
	public Sprite help451;
	public Sprite help462;
	public Sprite help463;
	public Sprite help464;
	public Sprite help522;
	public Sprite help524;
	public Sprite help526;
	public Sprite help562;
	public Sprite help564;
	public Sprite helpg1;
	public Sprite helpg2;
	public Sprite helprr;

	/// <summary>
	/// Exit confirmation panel, shown by QuestionExit and hidden by QuestionClose; Exit itself does
	/// not open or close it.
	/// </summary>
	public GameObject questionDialog;
	public Image GameOver;
	
	/// <summary>
	/// Index of the open dialog (0 settings, 1 stats, 2 help, 3 info) or -1 when none is open. It
	/// starts at 3 and Start's CloseDialog(3) sets it to -1.
	/// </summary>
	private int pagemenu = 3;
	
	void Start () 
	{
		// Every stored setting defaults to 1, so missing keys mean sound on, the second cloth and
		// all ray objects visible.
		Snds = PlayerPrefs.GetInt("Sounds",1);     //se true attiva audio
		Clth = PlayerPrefs.GetInt("TCloth",1);
		
		RayA = PlayerPrefs.GetInt("ARay",1);
		RayB = PlayerPrefs.GetInt("BRay",1);
		RayC = PlayerPrefs.GetInt("CRay",1);
		
		// Any positive stored value shows the ray object; 0 or a negative value hides it.
		// SaveSettings repeats this block after saving.
		if(RayA>0){
			rayA.SetActive(true);
		}else{
			rayA.SetActive(false);
		}
		if(RayB>0){
			rayB.SetActive(true);
		}else{
			rayB.SetActive(false);
		}
		if(RayC>0){
			rayC.SetActive(true);
		}else{
			rayC.SetActive(false);
		}
		
		// AudioListener.volume is global, so this mutes or unmutes every audio source in the scene
		// at once.
		if(Snds>0){
			AudioListener.volume = 1.0f;
		}else{
			AudioListener.volume = 0.0f;
		}

		// Renderer.material is assigned on the bed and both cushions, so all three always switch
		// together to the same set.
		if(Clth>0){
			bed.GetComponent<Renderer>().material = tappeto2; // cloth
			cushion1.GetComponent<Renderer> ().material = sponda2; // cushion 1
			cushion2.GetComponent<Renderer> ().material = sponda2; // cushion 2
		}else{
			bed.GetComponent<Renderer>().material = tappeto1;
			cushion1.GetComponent<Renderer> ().material = sponda1; // cushion 1
			cushion2.GetComponent<Renderer> ().material = sponda1; // cushion 2
		}
		
		// Before a game starts only the start bar remains usable; Play later shows PlayBar,
		// ScoreBar, scoreBall and scoreMore.
		PlayBar.SetActive(false);
		ScoreBar.SetActive(false);
		scoreBall.enabled = false;
		scoreMore.enabled = false;
		
		settForm.SetActive(false);
		okSett.SetActive(false);
		statTable.SetActive(false);
		// The info pieces enabled here are switched off again by CloseDialog(3) right after, which
		// also leaves pagemenu at -1, so Start ends with no dialog showing.
		Dialog.enabled = true;
	
		infoLogo.enabled = true;
		infoCopyright.enabled = true;
		CloseDialog(3);
		
		// The help dialog is a separate GameObject that CloseDialog(3) does not cover, so it is
		// hidden on its own here.
		helpDialog.SetActive(false);
	}
	
	/// <summary>
	/// Left empty: all behaviour runs through Start and the public methods.
	/// </summary>
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Closes the menu and returns to the play bar, but only while a game is running.
	/// </summary>
	public void CloseMenu()
	{
		// Without a running game the menu stays open, because the play bar has nothing to control.
		if(!StatoP.activeSelf){
			return;
		}
		MenuBar.SetActive(false);
		PlayBar.SetActive(true);
		// The open dialog is closed first: its CloseDialog sends MsgMenu true, and the MsgMenu
		// false sent below is then the last value Gcontrol receives.
		if(pagemenu>=0){
			CloseDialog(pagemenu);
			pagemenu=-1;
		}
		scoreBack.enabled = false;
		scoreMore.enabled = true;
		Gcontrol.SendMessage("MsgMenu", false);
	}

	/// <summary>
	/// A two-step back action: the first call closes the open dialog and leaves the menu up, and a
	/// later call with no dialog open closes the menu itself.
	/// </summary>
	public void BackMenu()
	{
		// This branch repeats CloseMenu's steps, including the rule that the menu only closes
		// while a game is running.
		if(pagemenu==-1){
			if(!StatoP.activeSelf){
				return;
			}
			MenuBar.SetActive(false);
			PlayBar.SetActive(true);	
			scoreBack.enabled = false;
			scoreMore.enabled = true;
			Gcontrol.SendMessage("MsgMenu", false);
		}else{
			CloseDialog(pagemenu);
			pagemenu=-1;
		}
	}
	
	/// <summary>
	/// Shows the menu bar in place of the play bar. During a game it offers Stop and tells Gcontrol
	/// the menu is open; otherwise it offers Exit and sends nothing.
	/// </summary>
	public void OpenMenu()
	{
		PlayBar.SetActive(false);
		MenuBar.SetActive(true);
		scoreBack.enabled = true;
		scoreMore.enabled = false;
		// Open dialogs are not touched here, so pagemenu keeps whatever value it had.
		if(StatoP.activeSelf){
			MenuExit.SetActive(false);
			MenuStop.SetActive(true);
			Gcontrol.SendMessage("MsgMenu", true);
		}else{
			MenuExit.SetActive(true);
			MenuStop.SetActive(false);
		}
	}

	/// <summary>
	/// Opens dialog n, or closes it if it is already open, so the same button works as a toggle.
	/// </summary>
	public void OpenDialog(int n)
	{
		// Example: with stats open (pagemenu 1), OpenDialog(1) only closes stats and leaves
		// pagemenu at -1.
		if(pagemenu == n){
			CloseDialog(n);
			return;
		}
		// Switching dialogs during a game sends MsgMenu true from the close and then false from
		// the open below, so Gcontrol ends on false.
		if(pagemenu>=0){
			CloseDialog(pagemenu);
		}
		// This is set before the switch, so a value of n with no case still becomes pagemenu even
		// though nothing is shown.
		pagemenu=n;
		string v;
		switch(n)
		{
		// Each opening copies the cached settings into the toggles, so changes left unsaved the
		// last time are discarded.
		case 0:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", false);
			}
			Dialog.enabled = true;
			settForm.SetActive(true);
			if(Snds>0){
				checkSound.isOn=true;
			}else{
				checkSound.isOn=false;
			}
			// Both are cleared first so that exactly one cloth toggle ends up on, matching the
			// Clth > 0 test.
			checkClth1.isOn=checkClth2.isOn=false;
			if(Clth>0){
				checkClth2.isOn=true;
			}else{
				checkClth1.isOn=true;
			}

			if(RayA>0){
				checkRay1.isOn = true;
			}else{
				checkRay1.isOn = false;
			}
			if(RayB>0){
				checkRay2.isOn = true;
			}else{
				checkRay2.isOn = false;
			}
			if(RayC>0){
				checkRay3.isOn = true;
			}else{
				checkRay3.isOn = false;
			}
			okSett.SetActive(true);
			break;
		// Every value is read from PlayerPrefs each time the dialog opens; missing keys read as 0
		// and show "-".
		case 1:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", false);
			}
			Dialog.enabled = true;
			statTable.SetActive(true);
			// The score is shown only when its decimal text is longer than 2 characters, which for
			// non-negative values means 100 or more. It is then zero-padded to 6 digits, for
			// example 2500 becomes "002500" and 50 becomes "-".
			v=""+PlayerPrefs.GetInt("Score1",0);
			if(v.Length > 2){Score1.text = v.PadLeft(6,'0');}else{Score1.text = "-";}
			v=""+PlayerPrefs.GetInt("Score2",0);
			if(v.Length > 2){Score2.text = v.PadLeft(6,'0');}else{Score2.text = "-";}
			v=""+PlayerPrefs.GetInt("Score3",0);
			if(v.Length > 2){Score3.text = v.PadLeft(6,'0');}else{Score3.text = "-";}
			v=""+PlayerPrefs.GetInt("Score4",0);
			if(v.Length > 2){Score4.text = v.PadLeft(6,'0');}else{Score4.text = "-";}
			v=""+PlayerPrefs.GetInt("Score5",0);
			if(v.Length > 2){Score5.text = v.PadLeft(6,'0');}else{Score5.text = "-";}

			// Games, points and accuracy use a simpler rule than scores: any positive value is
			// shown as plain digits, and 0 or a negative value shows "-".
			int b=PlayerPrefs.GetInt("GameP1",0);
			if(b>0){GameP1.text = ""+b;}else{GameP1.text = "-";}
			b=PlayerPrefs.GetInt("GameP2",0);
			if(b>0){GameP2.text = ""+b;}else{GameP2.text = "-";}
			b=PlayerPrefs.GetInt("GameP3",0);
			if(b>0){GameP3.text = ""+b;}else{GameP3.text = "-";}
			b=PlayerPrefs.GetInt("GameP4",0);
			if(b>0){GameP4.text = ""+b;}else{GameP4.text = "-";}
			b=PlayerPrefs.GetInt("GameP5",0);
			if(b>0){GameP5.text = ""+b;}else{GameP5.text = "-";}
			
			int c=PlayerPrefs.GetInt("Point1",0);
			if(c>0){Point1.text = ""+c;}else{Point1.text = "-";}
			c=PlayerPrefs.GetInt("Point2",0);
			if(c>0){Point2.text = ""+c;}else{Point2.text = "-";}
			c=PlayerPrefs.GetInt("Point3",0);
			if(c>0){Point3.text = ""+c;}else{Point3.text = "-";}
			c=PlayerPrefs.GetInt("Point4",0);
			if(c>0){Point4.text = ""+c;}else{Point4.text = "-";}
			c=PlayerPrefs.GetInt("Point5",0);
			if(c>0){Point5.text = ""+c;}else{Point5.text = "-";}
			
			int a=PlayerPrefs.GetInt("Accy1",0);
			if(a>0){Accy1.text = ""+a;}else{Accy1.text = "-";}
			a=PlayerPrefs.GetInt("Accy2",0);
			if(a>0){Accy2.text = ""+a;}else{Accy2.text = "-";}
			a=PlayerPrefs.GetInt("Accy3",0);
			if(a>0){Accy3.text = ""+a;}else{Accy3.text = "-";}
			a=PlayerPrefs.GetInt("Accy4",0);
			if(a>0){Accy4.text = ""+a;}else{Accy4.text = "-";}
			a=PlayerPrefs.GetInt("Accy5",0);
			if(a>0){Accy5.text = ""+a;}else{Accy5.text = "-";}
			break;
		// Help does not use the Dialog backdrop; it turns on its own panel and always starts on
		// the top page.
		case 2:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", false);
			}
			helpDialog.SetActive(true);
			// helpLevl is not set here; it is 0 either from its initial value or from the reset in
			// CloseDialog(2), so OpenHelpPage(0) gives page 0.
			helpPage = 0;
			OpenHelpPage(0);
			break;
		case 3:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", false);
			}
			Dialog.enabled = true;
			infoLogo.enabled = true;
			infoCopyright.enabled = true;
			break;
		}
	}

	/// <summary>
	/// Closes dialog n and sets pagemenu to -1; during a game it sends MsgMenu true. A value of n
	/// outside 0 to 3 changes nothing, not even pagemenu.
	/// </summary>
	public void CloseDialog(int n)
	{
		switch(n)
		{
		case 0:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", true);
			}
			Dialog.enabled = false;
			settForm.SetActive(false);
			okSett.SetActive(false);
			pagemenu=-1;
			break;
		case 1:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", true);
			}
			Dialog.enabled = false;
			statTable.SetActive(false);
			pagemenu=-1;
			break;
		// Both help counters are reset here so the next opening starts on the top page instead of
		// the last section.
		case 2:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", true);
			}
			helpDialog.SetActive(false);
			helpPage = 0;
			helpLevl = 0;
			pagemenu = -1;
			break;
		case 3:
			if(StatoP.activeSelf){
				Gcontrol.SendMessage("MsgMenu", true);
			}
			Dialog.enabled = false;
			infoLogo.enabled = false;
			infoCopyright.enabled = false;
			pagemenu = -1;
			break;
		}
	}

	/// <summary>
	/// Shows help page n + helpLevl*10. With helpLevl 0, n = 4, 5 or 6 opens a section page. Inside
	/// a section, for example helpLevl 5 with n = 3, it opens page 53.
	/// </summary>
	public void OpenHelpPage(int n)
	{
		// helpPage is stored before the switch, so BackHelp sees the requested number even when no
		// case matches it.
		helpPage = (n+(helpLevl*10));	
		switch(helpPage)
		{
		// Top page: dark-grey title, intro paragraph, all images off, and only helpLink4 to
		// helpLink6 filled, naming sections 4, 5 and 6.
		case 0:
			helpBackTop.SetActive(false);
			helpTitle.text = "Biliardo 8Black - Guida";
			helpTitle.color = new Color32(50,50,50,255);
			helpPar1.enabled = true;
			helpImg.enabled=helpImg2.enabled=helpImg4.enabled=helpImg6.enabled=false;
			helpPar1.text = "Questa versione di 8Black offre la modalità single-player,\ntotalmente gratuita e senza limitazioni di tempo.\nNella guida sono illustrate le caratteristiche del prodotto e\nle regole basilari del gioco del Black Ball.";
			helpLink1.text = string.Empty;
			helpLink2.text = string.Empty;
			helpLink3.text = string.Empty;
			helpLink4.text = "→ Introduzione al menu";
			helpLink5.text = "→ Strumenti e funzioni di gioco";
			helpLink6.text = "→ Regolamento di gioco e punteggio";
			break;
		// Pages 1 and 2, like 47 to 51 and 57 to 61, are listed with no content, so requesting
		// them leaves the current screen unchanged.
		case 1:
		case 2:
			break;
		// Section pages turn off the intro paragraph and clear helpLink1. They set helpLevl to the
		// section number, so the next n is read as a detail page of that section.
		case 4:
			helpBackTop.SetActive(true);
			helpTitle.text = "Introduzione al menu:";
			helpTitle.color = new Color32(50,50,50,255);
			helpPar1.enabled = false;
			helpImg.enabled=helpImg2.enabled=helpImg4.enabled=helpImg6.enabled=false;
			helpLink1.text = string.Empty;
			helpLink2.color = new Color32(89,120,180,255); //help menu blu
			helpLink2.text = "→ Per visualizzare il menu";
			helpLink3.color = new Color32(89,120,180,255); //help menu blu
			helpLink3.text = "→ Guida ed informazioni sul software";
			helpLink4.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.text = "→ Per visualizzare i migliori risultati";
			helpLink5.color = new Color32(89,120,180,255); //help menu blu
			helpLink5.text = "→ Per modificare le opzioni di gioco";
			helpLink6.color = new Color32(89,120,180,255); //help menu blu
			helpLink6.text = "→ Per avviare una nuova partita";
			helpLevl=4;
			break;
		case 5:
			helpBackTop.SetActive(true);
			helpTitle.text = "Strumenti e funzioni di gioco";
			helpTitle.color = new Color32(50,50,50,255);
			helpPar1.enabled = false;
			helpImg.enabled=helpImg2.enabled=helpImg4.enabled=helpImg6.enabled=false;
			helpLink1.text = string.Empty;
			helpLink2.color = new Color32(89,120,180,255); //help menu blu
			helpLink2.text = "→ Funzioni di visualizzazione";
			helpLink3.color = new Color32(89,120,180,255); //help menu blu
			helpLink3.text = "→ Per preparare un tiro d'apertura";
			helpLink4.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.text = "→ Per preparare un tiro normale";
			helpLink5.color = new Color32(89,120,180,255); //help menu blu
			helpLink5.text = "→ Utilizzo delle linee guida";
			helpLink6.color = new Color32(89,120,180,255); //help menu blu
			helpLink6.text = "→ Utilizzo delle funzioni di tiro";
			helpLevl=5;
			break;
		case 6:
			helpBackTop.SetActive(true);
			helpTitle.text = "Regolamento di gioco e punteggio";
			helpTitle.color = new Color32(50,50,50,255);
			helpPar1.enabled = false;
			helpImg2.enabled=helpImg4.enabled=helpImg6.enabled=false;
			helpLink1.text = string.Empty;
			helpLink2.color = new Color32(89,120,180,255); //help menu blu
			helpLink2.text = "→ Biliardo ed equipaggiamento";
			helpLink3.color = new Color32(89,120,180,255); //help menu blu
			helpLink3.text = "→ Apertura e decisione dei gruppi";
			helpLink4.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.text = "→ Regole in modalità 'arcade'";
			helpLink5.color = new Color32(89,120,180,255); //help menu blu
			helpLink5.text = "→ Penalità, falli e perdita del 'rack'";
			helpLink6.color = new Color32(89,120,180,255); //help menu blu
			helpLink6.text = "→ Sistema di punteggio";
			helpLevl=6;
			break;
		// Detail pages only enable and assign the images they use and never disable the others.
		// Clearing images is left to the top page and the section pages, which every path back out
		// passes through.
		case 42:
			helpBackTop.SetActive(true);
			helpTitle.text = "Per visualizzare il menu:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help422;
			helpImg4.enabled = true;
			helpImg4.sprite = help424;
			helpImg6.enabled = true;
			helpImg6.sprite = help426;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Fare click su 'More' per visualizzare il menu:";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tMENU";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "● Selezionare la voce desiderata:";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\tMENU";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "● Fare click su 'Menu' per chiudere il menu:";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "\tMENU";
			break;
		case 43:
			helpBackTop.SetActive(true);
			helpTitle.text = "Guida ed informazioni sul software:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help432;
			helpImg4.enabled = true;
			helpImg4.sprite = help434;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Fare click su 'Info' per visualizzare le informazioni:";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tMENU";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "● Fare click su 'Help' per visualizzare questa guida:";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\tMENU";
			helpLink5.text = string.Empty;
			helpLink6.text = string.Empty;
			break;
		case 44:
			helpBackTop.SetActive(true);
			helpTitle.text = "Per visualizzare i 5 migliori risultati:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help442;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Fare click su 'Star' per visualizzare la classifica:";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tMENU";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "\tPer ciascuno dei 5 migliori risultati sono indicati: ";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\t✔ Pg (partite giocate);";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "\t✔ Be  (buche effettuate);";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "\t✔ At% (accuratezza di tiro %)";
			break;
		case 45:
			helpBackTop.SetActive(true);
			helpTitle.text = "Per modificare le opzioni di gioco:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help451;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Fare click su 'Settings' per visualizzare le opzioni:";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tMENU";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "\tE' possibile selezionare 1 o più opzioni tra le seguenti:";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\t✔ abilitare/disabilitare le linee guida;";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "\t✔ modificare il colore del tappeto;";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "\t✔ attivare/disattivare i suoni.";
			break;
		case 46:
			helpBackTop.SetActive(true);
			helpTitle.text = "Per avviare una nuova partita:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help462;
			helpImg4.enabled = true;
			helpImg4.sprite = help463;
			helpImg6.enabled = true;
			helpImg6.sprite = help464;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Fare click su 'Start' per avviare una nuova partita.";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tSTART";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "● Fare click su 'Stop' per terminare una partita.";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\tMENU";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "● Fare click su 'Exit' per uscire dall'applicazione.";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "\tMENU";
			break;
		// These numbers fall between pages with content, and the empty cases keep them from
		// changing the screen.
		case 47:
		case 48:
		case 49:
		case 50:
		case 51:
			break;
		case 52:
			helpBackTop.SetActive(true);
			helpTitle.text = "Funzioni di visualizzazione:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help522;
			helpImg4.enabled = true;
			helpImg4.sprite = help524;
			helpImg6.enabled = true;
			helpImg6.sprite = help526;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Si possono selezionare 3 viste differenti (Dx, Sx, Top):";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tGAMEBAR";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "● E' possibile 'zoomare' spostando il cursore azzurro:";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\tGAMEBAR";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "● Si può inquadrare la bilia battente in primo piano:";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "\tGAMEBAR";
			break;
		case 53:
			helpBackTop.SetActive(true);
			helpTitle.text = "Per preparare un tiro d'apertura:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			// Pages 53 to 55 use the single helpImg in place of the three small images, leaving
			// helpLink2 to helpLink5 empty around it.
			helpImg.enabled=true;
			helpImg.sprite = helpg1;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "1. Si può posizionare la bilia battente in 'drag & drop'.";
			helpLink2.text = string.Empty;
			helpLink3.text = string.Empty;
			helpLink4.text = string.Empty;
			helpLink5.text = string.Empty;
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "2. Si può spostare la stecca toccando lo schermo.";
			break;
		case 54:
			helpBackTop.SetActive(true);
			helpTitle.text = "Per preparare un tiro normale:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg.enabled=true;
			helpImg.sprite = helpg2;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "1. Si può ruotare la stecca pressando la bilia battente.";
			helpLink2.text = string.Empty;
			helpLink3.text = string.Empty;
			helpLink4.text = string.Empty;
			helpLink5.text = string.Empty;
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "2. Si può spostare la stecca toccando lo schermo.";
			break;
		case 55:
			helpBackTop.SetActive(true);
			helpTitle.text = "Utilizzo delle linee guida:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg.enabled=true;
			helpImg.sprite = helprr;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● il Raggio A mostra la traiettoria della battente con 'effetto'.";
			helpLink2.text = "\tfigure";
			helpLink3.text = string.Empty;
			helpLink4.text = string.Empty;
			helpLink5.text = string.Empty;
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "● il Raggio B mostra la traiettoria della battente senza 'effetto'.\n● il Raggio C mostra collisione e traiettoria della bilia colpita.";
			break;
		case 56:
			helpBackTop.SetActive(true);
			helpTitle.text = "Utilizzo delle funzioni di tiro:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpImg2.enabled = true;
			helpImg2.sprite = help562;
			helpImg4.enabled = true;
			helpImg4.sprite = help564;
			helpImg6.enabled = true;
			helpImg6.sprite = help526;
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "● Fare click su 'Shoot' per tirare:";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "\tGAMEBAR";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "● Si può modulare la forza di tiro spostando il cursore rosso:";
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "\tGAMEBAR";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "● E' possibile impostare l'effetto di tiro mediante il mirino:";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "\tGAMEBAR";
			break;
		case 57:
		case 58:
		case 59:
		case 60:
		case 61:
			break;
		// Rule pages 62 to 66 put their whole multi-line body in helpLink4 and empty the other
		// links except the heading in helpLink1. They show no images, because section page 6 has
		// just switched helpImg2, helpImg4 and helpImg6 off.
		case 62:
			helpBackTop.SetActive(true);
			helpTitle.text = "Biliardo ed equipaggiamento:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "● Una bilia bianca, detta battente, e 15 bilie colorate.\n● Le bilie colorate sono divise in 2 gruppi di 7 bilie rosse\n\te 7 bilie gialle, più una bilia nera (8 ball).\n● Le bilie sono poste in un triangolo (rack) con la nera al\n\tcentro.\n● Sul tappeto del biliardo è marcata la linea di testa.\n● L' area d'acchitto è un rettangolo compreso tra la linea\n\tdi testa e le tre sponde del biliardo.";
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "\tBlackball si gioca su un biliardo a 6 buche, utilizzando..";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "";
			break;
		case 63:
			helpBackTop.SetActive(true);
			helpTitle.text = "Apertura e decisione dei gruppi:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "● Una partita comincia sempre con un tiro di apertura.\n● L'apertura è valida solo se almeno una bilia va in buca\n\toppure se 2 bilie superano la linea centrale del biliardo.\n● Se viene imbucata la 8 ball, si ripete l'apertura.\n● Le bilie imbucate col tiro di apertura rimangono in buca.\n● Dopo un'apertura il tavolo rimane 'aperto' fino a che un\n\tgiocatore non imbuca validamente una o più bilie di un\n\tsolo gruppo, aggiudicandoselo.";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "";
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "Alla fase di apertura si applicano le regole seguenti:";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "";
			break;
		case 64:
			helpBackTop.SetActive(true);
			helpTitle.text = "Regole in modalità 'arcade':";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "● Il giocatore dispone di 3 bilie battenti.\n● Un tiro è valido se la prima collisione della bilia battente\n\tavviene con una bilia del proprio gruppo e inoltre..\n\ta) 1 o più bilie del proprio gruppo vanno in buca oppure..\n\tb) la battente o qualsiasi altra bilia toccano una sponda.\n● In un tiro libero si può colpire e imbucare qualsiasi bilia. \n● Un giocatore imbucando validamente la 8ball dopo aver\n\timbucato le 7 bilie del proprio gruppo vince la partita.";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "";
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "In modalità 'arcade' si applicano le regole seguenti :";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "";
			break;
		case 65:
			helpBackTop.SetActive(true);
			helpTitle.text = "Penalità, falli e perdita del 'rack':";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "● Nessun contatto (1 penalità);\n● Nessuna sponda dopo un contatto (1 penalità);\n● 1°contatto con bilia avversaria (1 p.tà, non su tiro libero);\n● Imbucare solo bilie avversarie (2 p.tà, non su tiro libero);\n● Bilie fuori dal tavolo da riposizionare in gioco (2 penalità);\n● Accumulare più di tre penalità o battente fuori dal tavolo:\n\tsi gioca una nuova battente (bilia battente persa);\n● 8ball in buca illegalmente o fuori dal tavolo ('rack' perso).";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "";
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "Nel Blackball sono considerate fallo le azioni seguenti:";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "";
			break;
		case 66:
			helpBackTop.SetActive(true);
			helpTitle.text = "Sistema di punteggio:";
			helpTitle.color = new Color32(89,120,180,255); //help menu blu
			helpLink4.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink4.text = "● Ogni buca fa guadagnare un n° crescente di punti in base\n\tall'ordine di esecuzione x 100 (es: 3° buca - 300 punti).\n● Ogni tre punti consecutivi al giocatore viene concesso un\n\ttiro libero. (vedi anche 'Regole in modalità arcade').\n● Ogni partita vinta, il giocatore guadagna un rack bonus.\n● Ogni tre partite vinte il giocatore ottiene una battente extra.\n● La 'scorebar' mostra i punti di penalità, le buche effettuate,\n\tle bilie battenti disponibili, lo stato e il punteggio.";
			helpLink6.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink6.text = "";
			helpLink2.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink2.text = "";
			helpLink3.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink3.text = "";
			helpLink1.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink1.text = "L'obiettivo è totalizzare il maggior punteggio possibile.";
			helpLink5.color = new Color32(95,95,95,255); //help menu grigiop
			helpLink5.text = "";
			break;
		}
		return;
	}

	/// <summary>
	/// Goes up one help level: from a detail page to its section, and from a section (or the top)
	/// to the top page.
	/// </summary>
	public void BackHelp()
	{
		// Example from page 53 with helpLevl 5: helpPage becomes 5 and helpLevl becomes 0.
		// OpenHelpPage(5) then opens section 5, which sets helpLevl back to 5.
		if(helpPage>10){
			helpPage=helpLevl;
		}else{
			helpPage=0;
		}
		// The division must come before OpenHelpPage. Otherwise, in the example above, it would
		// compute 5 + 5*10 = 55 and open a detail page instead of the section. For a section
		// level, 4, 5 or 6 divided by 10 gives 0.
		helpLevl/=10;
		OpenHelpPage(helpPage);
		return;
	}	
	
	/// <summary>
	/// Reads the toggles into the cached fields, stores them, applies them to the scene and closes
	/// the settings dialog.
	/// </summary>
	public void SaveSettings()
	{
		if(checkSound.isOn){
			Snds=1;
		}else{
			Snds=0;
		}
	
		// Only checkClth2 is read, so the cloth setting is 1 when it is on and 0 in every other
		// state of the pair.
		if(checkClth2.isOn){
			Clth=1;
		}else{
			Clth=0;
		}

		if(checkRay1.isOn){
			RayA=1;
		}else{
			RayA=0;
		}
		if(checkRay2.isOn){
			RayB=1;
		}else{
			RayB=0;
		}
		if(checkRay3.isOn){
			RayC=1;
		}else{
			RayC=0;
		}

		// Keys and value meanings here must match those read in Start, or the next launch will not
		// restore these choices.
		PlayerPrefs.SetInt("Sounds", Snds);
		PlayerPrefs.SetInt("TCloth", Clth);
		PlayerPrefs.SetInt("ARay",RayA);
		PlayerPrefs.SetInt("BRay",RayB);
		PlayerPrefs.SetInt("CRay",RayC);
		// Writes the preferences to disk at once instead of waiting for a normal application exit.
		PlayerPrefs.Save();
		
		// Applies the new values with the same rules as Start, so the scene matches what was just
		// stored.
		if(RayA>0){
			rayA.SetActive(true);
		}else{
			rayA.SetActive(false);
		}
		if(RayB>0){
			rayB.SetActive(true);
		}else{
			rayB.SetActive(false);
		}
		if(RayC>0){
			rayC.SetActive(true);
		}else{
			rayC.SetActive(false);
		}

		if(Snds>0){
			AudioListener.volume = 1.0f;
		}else{
			AudioListener.volume = 0.0f;
		}
		
		if(Clth>0){
			bed.GetComponent<Renderer>().material = tappeto2; // cloth
			cushion1.GetComponent<Renderer> ().material = sponda2; // cushion 1
			cushion2.GetComponent<Renderer> ().material = sponda2; // cushion 2
		}else{
			bed.GetComponent<Renderer>().material = tappeto1;
			cushion1.GetComponent<Renderer> ().material = sponda1; // cushion 1
			cushion2.GetComponent<Renderer> ().material = sponda1; // cushion 2
		}
		
		// Closing through CloseDialog(0) sets pagemenu to -1 and, during a game, sends Gcontrol
		// MsgMenu true.
		CloseDialog(0);
	}
	
	/// <summary>
	/// Only shows the confirmation panel; quitting happens when Exit is called.
	/// </summary>
	public void QuestionExit()
	{
		questionDialog.SetActive(true);
	}

	public void QuestionClose()
	{
		questionDialog.SetActive(false);
	}

	/// <summary>
	/// Application.Quit has no effect inside the Unity editor; it only ends built players.
	/// </summary>
	public void Exit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Starts a game: notifies Gcontrol, switches from the start bar to the play and score bars,
	/// closes any dialog and marks the game as running.
	/// </summary>
	public void Play()
	{
		// Sent before any UI change, with the integer argument 3 passed as the message parameter.
		Gcontrol.SendMessage("Welcome", 3);
		
		StartBar.SetActive(false);
		startPlay.enabled = false;
		GameOver.enabled = false;
		MenuBar.SetActive(false);
		PlayBar.SetActive(true);
		Dialog.enabled = false;
		// StatoP is activated only at the end, so when Play starts from the idle state this close
		// sends no MsgMenu to Gcontrol.
		if(pagemenu>=0){
			CloseDialog(pagemenu);
			pagemenu=-1;
		}
		ScoreBar.SetActive(true);
		scoreBack.enabled = false;
		scoreBall.enabled = true;
		scoreMore.enabled = true;
		// From this point CloseMenu can close the menu, OpenMenu shows Stop in place of Exit, and
		// menu and dialog changes are reported to Gcontrol.
		StatoP.SetActive(true);
	}
}
