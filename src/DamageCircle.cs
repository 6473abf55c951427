using UnityEngine;

/// <summary>
/// The arena's closing zone, disabled until StartPlayer.StartGame enables it. Its radius then
/// shrinks, and every second each player farther than radius from its centre loses health.
/// </summary>
public class DamageCircle : MonoBehaviour
{
    public float radius = 60f;
    public float shrink_speed = 0.5f;
    public float damage = 10f;
    private float timer = 0f;

    void Update()
    {
        radius = Mathf.Max(0f, radius - shrink_speed * Time.deltaTime);
        timer += Time.deltaTime;
        if (timer >= 1f)
        {
            timer -= 1f;
            foreach (GameObject who in GameObject.FindGameObjectsWithTag("Player"))
            {
                if (Vector2.Distance(transform.position, who.transform.position) > radius)
                {
                    PlayerScript player = who.GetComponent<PlayerScript>();
                    player.Actual_health -= damage;
                    player.Life_bar(player.Max_health, player.Actual_health);
                }
            }
        }
    }
}
