/*
 * Drives a pooled physics sprite: outside code calls Reset to place, size, tint and launch it, and
 * Reset schedules Inactivate five seconds later to hide it for reuse. While it flies, Update
 * stretches it and lowers its alpha at random moments. On touching a collider tagged "Gro",
 * OnTriggerEnter2D puts it in the disabled state and turns off its collider and physics. From then
 * on, Update grows and fades it faster and slides it along x at a pace scaled by
 * GameController.game.speed.
 */
using UnityEngine;

public class Beer : MonoBehaviour
{
    SpriteRenderer renderer;
    Rigidbody2D rigidBody2D;
    float scale = 0;
    Collider2D colliderMain;
    bool disabled = false;
    bool reversed = false;
    Transform myTransform;
    Color originalColor;

    void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();
        myTransform = transform;
        rigidBody2D = GetComponent<Rigidbody2D>();
        colliderMain = GetComponent<Collider2D>();
        originalColor = renderer.color;
    }

    void Update()
    {
        if(disabled)
        {
            // The chance per frame scales with deltaTime, so this gives about ten growth steps per
            // second at any frame rate; at 60 fps the chance is about 0.17.
            if(Random.Range(0f, 1f) < 10f * Time.deltaTime)
            {
                myTransform.localScale = new Vector3(myTransform.localScale.x + 0.08f, myTransform.localScale.y + 0.04f, myTransform.localScale.z);
                renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, renderer.color.a - 0.0225f);
            }

            if(reversed)
            {
                // Translate works in local space and Reset may give the object a half turn, so
                // this positive local step and the negative one below both move it toward world
                // −x.
                myTransform.Translate(10f * GameController.game.speed * Time.deltaTime, 0, 0);
            }
            else
            {
                myTransform.Translate(-10f * GameController.game.speed * Time.deltaTime, 0, 0);
            }
        }
        else
        {
            if (Random.Range(0f, 1f) < 7f * Time.deltaTime)
            {
                myTransform.localScale = new Vector3(myTransform.localScale.x + 0.05f, myTransform.localScale.y + 0.025f, myTransform.localScale.z);
                renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, renderer.color.a - 0.04f);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Gro")
        {
            disabled = true;
            colliderMain.enabled = false;
            rigidBody2D.isKinematic = true;
            float rand = Random.Range(1f, 1.25f);
            myTransform.localScale = new Vector3(myTransform.localScale.x * 1.75f * rand, myTransform.localScale.x * 1.2f * rand, myTransform.localScale.z);
        }
    }

    public void Reset(Vector3 Position, Vector2 Force, float Scale)
    {
        rigidBody2D.isKinematic = false;
        colliderMain.enabled = true;
        disabled = false;
        gameObject.SetActive(true);
        renderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a + Random.Range(-0.225f, 0.125f));
        scale = Random.Range(0.2f, 0.7f) * Scale;
        myTransform.localScale = new Vector3(scale, scale * Random.Range(1.25f, 2.25f), 1f);
        myTransform.position = Position;
        rigidBody2D.AddForce(Force, ForceMode2D.Impulse);
        myTransform.localRotation = Quaternion.Euler(0f, 0f, Random.Range(0, 2) * 180);
        // A half turn about z gives a quaternion whose z component is 1, and no turn gives 0.
        if(myTransform.localRotation.z == 1f)
        {
            reversed = true;
        }
        else
        {
            reversed = false;
        }
        
        Invoke("Inactivate", 5f);
        rigidBody2D.isKinematic = false;
    }

    public void Inactivate()
    {
        gameObject.SetActive(false);
    }
}
