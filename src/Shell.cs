using UnityEngine;

public class Shell : MonoBehaviour
{
    /// <summary>
    /// This is static, so one lifetime in seconds applies to all shells.
    /// </summary>
    static public float life = 2.0f;
    private float timer = 0;

    // Update is called once per frame
    void Update()
    {
        if (timer < life)
        {
            timer += Time.deltaTime;
            return;
        }

        Destroy(gameObject);
    }
}
