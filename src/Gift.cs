using UnityEngine;

public class Gift : MonoBehaviour
{
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Collect()
    {
        // Collected is only ever set true here, so repeat calls change nothing.
        anim.SetBool("Collected", true);
    }
}
