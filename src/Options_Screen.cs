/*
 * Shows five stars one at a time: every half second the next star appears and shrinks to normal
 * size. After the fifth star, all five are hidden and the cycle restarts.
 */
using UnityEngine;

public class Options_Screen : MonoBehaviour {
    public GameObject[] go_stars;
    private int i_counter;
    private float f_timer;

    public GameObject go_moreApps;

    void OnEnable()
    {
        // Indices 0 to 4 are used, so go_stars needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            go_stars[i].SetActive(false);
        }
        i_counter = 0;
        f_timer = .5f;
        go_stars[i_counter].SetActive(true);
    }

    void Update()
    {
        f_timer -= Time.deltaTime;
        // Scale is 1 + 2 × timer: 2 when the half second starts and about 1 when it ends.
        go_stars[i_counter].transform.localScale = Vector3.one * (1f + (2f * f_timer));
        if (f_timer <= 0f)
        {
            f_timer = .5f;
            i_counter ++;
            if (i_counter > 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    go_stars[i].SetActive(false);
                }
                i_counter = 0;
            }
            go_stars[i_counter].SetActive(true);
        }
    }
}
