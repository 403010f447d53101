/*
 * Keeps the player's mouth, a list of hero objects used as a stack, and moves heroes between it
 * and the board rows. At start it loads its prefabs from Resources, fills the mouth with two
 * shuffled copies of each hero prefab, and attaches a life counter and a bubble. Rows call SpitOut
 * and Capture on click; both work on the end of the list and refresh the Mouth display. Update
 * shows hp and ends the game once no hero is left in the mouth or on any row, and Damage ends it
 * when hp reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZabikuchController : MonoBehaviour
{

	/// <summary>
	/// Singleton set in Awake; rows reach the controller through this field.
	/// </summary>
	public static ZabikuchController instance = null;

    public List<GameObject> mouth;
    public int hp = 10;
    TextMesh textMesh;
    bool isEnd;

    public AudioClip audioSpit;
    public AudioClip audioCollect;

    public GameObject tongue;
    public GameObject lifeCounterPrefab;
    public GameObject bubblePrefab;
    public GameObject deathAnimPrefab;
    public GameObject haloPrefab;

    UnityEngine.Object[] heroes;
    /// <summary>
    /// The first instance claims the slot, and any later duplicate destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        lifeCounterPrefab = Resources.Load("lifeCounter") as GameObject;
        bubblePrefab = Resources.Load("bubble") as GameObject;
        deathAnimPrefab = Resources.Load("Death Animation") as GameObject;
        haloPrefab = Resources.Load("halo") as GameObject;

        // Each asset loaded here becomes a prefab in FillMouth, which casts it to GameObject.
        heroes = Resources.LoadAll("heroes");

        isEnd = false;
        // The list must exist before FillMouth adds to it, and MouthStack reads it right after.
        mouth = new List<GameObject>();

        transform.position = new Vector2(-8, 0.5f);
        FillMouth();
        GetComponent<Mouth>().MouthStack();

        // Parented to the first child sprite so the counter follows it, offset up and to the
        // right.
        var lifeText = Instantiate(instance.lifeCounterPrefab);
        lifeText.transform.parent = gameObject.GetComponentInChildren<SpriteRenderer>().transform;
        lifeText.transform.position = lifeText.transform.parent.position + new Vector3(0.97f, 0.8f);
        lifeText.GetComponent<MeshRenderer>().sortingLayerName = "Heroes";
        lifeText.GetComponent<MeshRenderer>().sortingOrder = 1;

        textMesh = lifeText.GetComponent<TextMesh>();

        var bubble = Instantiate(bubblePrefab);
        bubble.transform.parent = transform.GetChild(0);
        bubble.transform.localEulerAngles = new Vector3(0, 0, 180);
        bubble.transform.localScale = new Vector3(-0.15f, -0.32f);
        bubble.transform.position = lifeText.transform.parent.position + new Vector3(1f, 0.7f);
    }

    // Update is called once per frame
    void Update()
    {
        textMesh.text = hp.ToString();

        // Heroes standing on rows still count, so an empty mouth alone does not end the game;
        // isEnd makes this trigger only once.
        if(mouth.Count == 0 && CheckHeroes() && !isEnd)
        {
            GameManager.instance.gameState = GameStates.endGame;
            GameManager.instance.PlayersDeath();
            Debug.Log("end");
            isEnd = true;
        }
    }

    /// <summary>
    /// True only when no row holds a hero.
    /// </summary>
    private bool CheckHeroes()
    {
        foreach(var row in GameManager.instance.rows)
        {
            if (row.GetComponent<Row>().hero != null)
                return false;
        }
        return true;
    }

    public void Heal()
    {
        // Adds one hp per call up to a cap of 5: a hero at 4 goes to 5, one at 5 stays at 5.
        foreach(var hero in mouth)
        {
            if(hero.GetComponent<HeroController>().hp < 5)
                hero.GetComponent<HeroController>().hp += 1;
        }
    }

    public void SpitOut(GameObject row)
    {
        // With an empty mouth the click does nothing.
        if (mouth.Count > 0)
        {
            GameManager.instance.GetComponent<MusicManager>().PlaySound(audioSpit);
            // The last element is the top; Capture appends, so the most recently captured hero
            // comes out first.
            var hero = mouth[mouth.Count - 1];
            mouth.RemoveAt(mouth.Count - 1);
            GetComponent<Mouth>().MouthStack();
            hero.GetComponent<HeroController>().inMouth = false;
            row.GetComponent<Row>().AddHero(hero);
            hero.transform.position = row.transform.position;
            gameObject.GetComponentInChildren<Animator>().SetTrigger("spit");
            StartCoroutine(hero.GetComponentInChildren<HeroAnimationController>().SpitOutAnimation(row));
        }
    }

    public void Capture(GameObject row)
    {
        GameManager.instance.GetComponent<MusicManager>().PlaySound(audioCollect);

        // Row calls this only when its hero slot is filled.
        var hero = row.GetComponent<Row>().hero;
        hero.GetComponent<HeroController>().inMouth = true;
        gameObject.GetComponentInChildren<Animator>().SetTrigger("capture");
        StartCoroutine(hero.GetComponentInChildren<HeroAnimationController>().CaptureAnimation(row));
        hero.transform.position = transform.position;
        mouth.Add(hero);
        GetComponent<Mouth>().MouthStack();
        // The row's reference is cleared last, after the hero is already in the mouth list.
        row.GetComponent<Row>().RemoveHero();
    }

    public void Damage(int dmg)
    {
        // hp can go below zero, and every call that leaves it at zero or less calls PlayersDeath
        // again.
        hp -= dmg;
        if (hp <= 0)
        {
            GameManager.instance.gameState = GameStates.endGame;
            GameManager.instance.PlayersDeath();
        }
    }

    public void FillMouth()
    {
        var pos = transform.position;
        // Two copies per prefab, so three prefabs give a mouth of six heroes.
        foreach (GameObject heroPrefab in heroes)
        {
            GameObject hero = Instantiate(heroPrefab);
            hero.transform.position = pos;
            // Zero scale keeps the new heroes invisible until something rescales them.
            hero.transform.localScale = new Vector2(0, 0);
            mouth.Add(hero);
            hero = Instantiate(heroPrefab);
            hero.transform.position = pos;
            hero.transform.localScale = new Vector2(0, 0);
            mouth.Add(hero);
        }
        // Each pass swaps a randomly picked element with slot 0, which mixes the order once per
        // element.
        for (int i = 0; i < mouth.Count; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, mouth.Count);
            GameObject temp = mouth[randomIndex];
            mouth[randomIndex] = mouth[0];
            mouth[0] = temp;
        }
    }

}
