/*
 * Pickup that spawns an effect child on Start and destroys itself after maxAliveTime unless
 * collected is set. Touching a "Collector" trigger runs Collect, which reports to ProgressManager
 * and GameController.CollectItem, then fades the sprite while it rises. The object is then
 * destroyed, or only deactivated if collected is true by then.
 */
using UnityEngine;
using System.Collections;

public class Item : MonoBehaviour
{
    public Rigidbody2D rigidBody2D;

    public Collider2D triggerCollider;

    public Collider2D physicsCollider;

    public SpriteRenderer spriteRenderer;

    public Sprite collectSprite;

    public Transform myTransform;

    /// <summary>
    /// Set on the first collect, so later trigger contacts cannot collect the item again.
    /// </summary>
    public bool disabled;

    public float score;

    public float gold;

    public float life;

    public string type;

    public string message; // Message displays when this item is picked up

    public float messageStrength; // How long to display the message

    public float maxAliveTime = 12.0f;

    /// <summary>
    /// When true, neither DestroyMe nor CollectSub destroys the object; CollectSub deactivates it
    /// instead.
    /// </summary>
    public bool collected;

    private GameObject myEffect;

    void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
        myEffect = (GameObject)Instantiate(SpecialEffectController.specialEffects.itemEffect);
        myEffect.transform.parent = myTransform;
        myEffect.transform.localPosition = Vector3.zero;
        StartCoroutine(DestroyMe(maxAliveTime));
    }

    public void Disable()
    {
        disabled = true;
    }

    public IEnumerator DestroyMe(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        if(!collected)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Collector" && !disabled)
        {
            Collect();
        }
    }

    public void Collect()
    {
        Disable();
        ProgressManager.AddItemsCollected(1);
        GameController.game.CollectItem(this);
        StartCoroutine(CollectSub());
    }

    private IEnumerator CollectSub()
    {
        WaitForSeconds wait = new WaitForSeconds(0.015f);
        float x = 1.00f;
        // Alpha steps 1.0, 0.85 … 0.10 over seven iterations, lifting the item 0.7 units in
        // roughly 0.1 s.
        while(x >= 0.0f)
        {
            yield return wait;
            myTransform.Translate(0.0f, 0.1f, 0.0f);
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, x);
            x -= 0.15f;
        }
        if(!collected)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
