using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game controller that MenuScript, Tiro and every ball's SleepAngolar send their messages to.
/// It starts a game, judges each shot by the rules of the help pages 63-66 once every ball that
/// moved has stopped, keeps the scorebar, gives the cue back (Tiro.NewAbilitaStecca), and at the
/// end of a game writes its result into the best five.
/// </summary>
public class GControl : MonoBehaviour
{
	public GameObject stecca;
	public GameObject boccino;
	public GameObject StatoP;
	public GameObject Menu;
	public GameObject StartBar;
	public Image startPlay;
	public Image GameOver;

	public Text scorePenalita;
	public Text scoreBuche;
	public Text scoreBattenti;
	public Text scoreStato;
	public Text scorePunti;

	// Where the scene put each ball; a new rack puts them back there.
	private Dictionary<GameObject, Vector3> partenza = new Dictionary<GameObject, Vector3>();

	private int battenti;
	private int punti;
	private int buche;
	private int tiri;
	private int rack;
	private int vinti;
	private int penalita;
	// 0 while the table is open, 1 for the balls 1-7, 2 for the balls 9-15.
	private int gruppo;
	private int serie;
	private bool libero;

	private bool inCorso;
	private bool spaccata;
	private bool sponda;
	private bool mossa;
	private bool ferme;
	private int primo;
	private List<int> inMoto = new List<int>();
	private List<int> imbucate = new List<int>();
	private bool[] inBuca = new bool[16];

	void Start()
	{
		foreach(SleepAngolar palla in FindObjectsOfType<SleepAngolar>()){
			partenza[palla.gameObject] = palla.transform.position;
		}
	}

	// A shot is judged when no ball has been moving at two Updates in a row: a ball hit in the
	// frame in which another stops reports its start only later in that frame.
	void Update()
	{
		if(inCorso && mossa && inMoto.Count == 0){
			if(ferme){
				Giudica();
			}
			ferme = true;
		}else{
			ferme = false;
		}
	}

	public void Welcome(int n)
	{
		Time.timeScale = 1;
		battenti = n;
		punti = buche = tiri = rack = vinti = serie = 0;
		inCorso = false;
		NuovoRack();
		Scorebar();
		stecca.SendMessage("NewAbilitaStecca", 1);
	}

	/// <summary>
	/// The menu pauses the game (physics and time) while it is open.
	/// </summary>
	public void MsgMenu(bool aperto)
	{
		if(aperto){
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
		}
	}

	public void Shot(bool apertura)
	{
		inCorso = true;
		spaccata = apertura;
		tiri++;
		primo = -1;
		sponda = mossa = ferme = false;
		imbucate.Clear();
	}

	// The first ball other than the cue ball (0) to move after the shot is the one it hit first.
	public void PallaMossa(int n)
	{
		if(!inMoto.Contains(n)){
			inMoto.Add(n);
		}
		if(inCorso){
			mossa = true;
			if(n != 0 && primo < 0){
				primo = n;
			}
		}
	}

	public void PallaFerma(int n)
	{
		inMoto.Remove(n);
	}

	public void Sponda(bool toccata)
	{
		sponda = sponda || toccata;
	}

	public void PallaInBuca(int n)
	{
		inBuca[n] = true;
		imbucate.Add(n);
	}

	/// <summary>
	/// The menu's Stop button: the game ends as if lost. Outside a game it does nothing.
	/// </summary>
	public void Stop()
	{
		if(!StatoP.activeSelf){
			return;
		}
		Fine();
	}

	void Giudica()
	{
		inCorso = false;
		// On the break the 8 potted means a new rack and the break again.
		if(spaccata && imbucate.Contains(8)){
			NuovoRack();
			Scorebar();
			stecca.SendMessage("NewAbilitaStecca", 1);
			return;
		}

		// Each ball of the player's own scores its order among the game's pots x 100.
		int miei = 0, altri = 0, gruppi = 0;
		foreach(int n in imbucate){
			if(n == 0 || n == 8){
				continue;
			}
			if(Mia(n)){
				miei++;
				buche++;
				punti += buche * 100;
				gruppi |= Gruppo(n);
			}else{
				altri++;
			}
		}

		// The break takes no penalty; a free shot none for the other group.
		int pen = 0;
		if(!spaccata){
			if(primo < 0){
				pen += 1;
			}else if(!sponda && miei == 0){
				pen += 1;
			}
			if(primo > 0 && primo != 8 && !libero && gruppo > 0 && Gruppo(primo) != gruppo){
				pen += 1;
			}
			if(altri > 0 && miei == 0){
				pen += 2;
			}
			// On an open table, pots of one group only give the player that group.
			if(gruppo == 0 && gruppi > 0 && gruppi < 3){
				gruppo = gruppi;
			}
		}

		// Three pots in a row earn a free shot, which lasts one shot.
		libero = false;
		if(miei > 0 && pen == 0){
			serie += miei;
			if(serie >= 3){
				libero = true;
				serie = 0;
			}
		}else{
			serie = 0;
		}

		// The cue ball potted, or more than three penalties: a cue ball lost, ball in hand.
		penalita += pen;
		int abilita = 0;
		if(imbucate.Contains(0) || penalita > 3){
			battenti--;
			penalita = 0;
			Rimetti(boccino);
			abilita = 2;
		}

		if(imbucate.Contains(8)){
			if(gruppo > 0 && pen == 0 && Tutte(gruppo)){
				vinti++;
				Debug.Log("Rack vinto");
				if(vinti % 3 == 0){
					battenti++;
				}
			}else{
				Debug.Log("Rack perso");
			}
			NuovoRack();
			abilita = 1;
		}

		if(battenti <= 0){
			Fine();
			return;
		}
		Scorebar();
		stecca.SendMessage("NewAbilitaStecca", abilita);
	}

	bool Mia(int n)
	{
		return libero || gruppo == 0 || Gruppo(n) == gruppo;
	}

	int Gruppo(int n)
	{
		if(n < 8){
			return 1;
		}
		return 2;
	}

	bool Tutte(int g)
	{
		for(int n = 1; n < 16; n++){
			if(n != 8 && Gruppo(n) == g && !inBuca[n]){
				return false;
			}
		}
		return true;
	}

	void NuovoRack()
	{
		foreach(GameObject palla in new List<GameObject>(partenza.Keys)){
			Rimetti(palla);
		}
		inBuca = new bool[16];
		gruppo = 0;
		libero = false;
		penalita = 0;
		rack++;
	}

	void Rimetti(GameObject palla)
	{
		palla.transform.position = partenza[palla];
		Rigidbody body = palla.GetComponent<Rigidbody>();
		body.Sleep();
		body.useGravity = true;
	}

	void Scorebar()
	{
		scorePenalita.text = "" + penalita;
		scoreBuche.text = "" + buche;
		scoreBattenti.text = "" + battenti;
		scorePunti.text = ("" + punti).PadLeft(6, '0');
		if(battenti <= 0){
			scoreStato.text = "Game over";
		}else if(libero){
			scoreStato.text = "Tiro libero";
		}else if(gruppo == 0){
			scoreStato.text = "Tavolo aperto";
		}else if(gruppo == 1){
			scoreStato.text = "Gruppo 1-7";
		}else{
			scoreStato.text = "Gruppo 9-15";
		}
	}

	/// <summary>
	/// Game over: the result enters the best five by score (an empty place counts as lower), best
	/// first, and the start screen comes back with the menu.
	/// </summary>
	void Fine()
	{
		inCorso = false;
		battenti = 0;
		string[] chiavi = {"Score", "GameP", "Point", "Accy"};
		int[] valori = {punti, rack, buche, tiri > 0 ? buche * 100 / tiri : 0};
		for(int i = 1; i <= 5; i++){
			if(punti > PlayerPrefs.GetInt("Score" + i, 0) || PlayerPrefs.GetInt("GameP" + i, 0) == 0){
				for(int k = 0; k < chiavi.Length; k++){
					for(int j = 5; j > i; j--){
						PlayerPrefs.SetInt(chiavi[k] + j, PlayerPrefs.GetInt(chiavi[k] + (j - 1), 0));
					}
					PlayerPrefs.SetInt(chiavi[k] + i, valori[k]);
				}
				break;
			}
		}
		PlayerPrefs.Save();
		Scorebar();
		StatoP.SetActive(false);
		Menu.SendMessage("OpenMenu");
		StartBar.SetActive(true);
		startPlay.enabled = true;
		GameOver.enabled = true;
	}
}
