/*
 * A board slot that holds references to at most one hero and one enemy. Its sprite stays invisible
 * except while hovered during the player's turn. A click in that turn hands the row to
 * ZabikuchController: an empty hero slot receives the top hero from the mouth, and an occupied one
 * has its hero captured back into the mouth.
 */
using UnityEngine;

public class Row : MonoBehaviour
{
    public GameObject hero;
    public GameObject enemy;

    // Start is called before the first frame update
    void Start()
    {
        // Color is a struct, so the edited copy must be written back to the renderer for the alpha
        // change to show.
        var spriteColor = gameObject.GetComponent<SpriteRenderer>().color;
        spriteColor.a = 0;
        gameObject.GetComponent<SpriteRenderer>().color = spriteColor;
    }

    // Update is called once per frame
    void Update()
    {
        // A 200-unit horizontal line through the row, visible only in the editor's scene view.
        var min = new Vector3(transform.position.x + 100, transform.position.y);
        var max = new Vector3(transform.position.x - 100, transform.position.y);

        Debug.DrawLine(min, max);
    }

    public void AddHero(GameObject hero)
    {
        this.hero = hero;
    }

    /// <summary>
    /// Returns the hero that was held and clears the slot, so the caller keeps the only reference.
    /// </summary>
    public GameObject RemoveHero()
    {
        var h = hero;
        hero = null;
        return h;
    }

    public void AddEnemy(GameObject enemy)
    {
        this.enemy = enemy;
    }

    public void RemoveEnemy()
    {
        enemy = null;
    }

    /// <summary>
    /// True only when the row holds neither a hero nor an enemy.
    /// </summary>
    public bool IsEmpty()
    {
        if (hero == null && enemy == null)
            return true;
        return false;
    }

    private void OnMouseOver()
    {
        var spriteColor = gameObject.GetComponent<SpriteRenderer>().color;

        // While hovered this runs every frame, so a phase change away from playersTurn hides the
        // highlight even if the cursor never leaves.
        if(GameManager.instance.GetComponent<GameManager>().gameState == GameStates.playersTurn && spriteColor.a < 255)
        {
            spriteColor.a = 255;
            gameObject.GetComponent<SpriteRenderer>().color = spriteColor;
        }
        else if (GameManager.instance.GetComponent<GameManager>().gameState != GameStates.playersTurn)
        {
            spriteColor.a = 0;
            gameObject.GetComponent<SpriteRenderer>().color = spriteColor;
        }
    }

    private void OnMouseExit()
    {
        var spriteColor = gameObject.GetComponent<SpriteRenderer>().color;
        spriteColor.a = 0;
        gameObject.GetComponent<SpriteRenderer>().color = spriteColor;
    }

    private void OnMouseDown()
    {
        if (GameManager.instance.GetComponent<GameManager>().gameState == GameStates.playersTurn)
        {
            // The hero slot alone decides the action; the enemy reference plays no part in it.
            if (hero == null)
            {
                ZabikuchController.instance.GetComponent<ZabikuchController>().SpitOut(gameObject);
            }
            else if (hero != null)
            {
                ZabikuchController.instance.GetComponent<ZabikuchController>().Capture(gameObject);
            }
            else
            {
                Debug.Log("THIS SHOULD NEVER HAPPEN, IF YOU SEE THIS, SOMETHING IS HORRIBLY WRONG");
            }
        }
    }
}
