using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Collects the achievements earned during a run and shows them after it, one popup at a time.
/// popups holds one object per achievement, in AchievID order.
/// </summary>
public class AchievementPopup : MonoBehaviour
{
    public static AchievementPopup achpop;
    public GameObject[] popups = new GameObject[24];
    public float showTime = 2f;

    private List<int> queue = new List<int>();

    void Awake()
    {
        achpop = this;
        DontDestroyOnLoad(gameObject);
    }

    public void AddAchiev(int num)
    {
        queue.Add(num);
    }

    /// <summary>
    /// The queue is emptied at once, so achievements earned while these show wait for the next
    /// call.
    /// </summary>
    public void ShowAchievs()
    {
        StartCoroutine(ShowAchievsCor(new List<int>(queue)));
        queue.Clear();
    }

    IEnumerator ShowAchievsCor(List<int> nums)
    {
        foreach (int num in nums)
        {
            popups[num].SetActive(true);
            yield return new WaitForSeconds(showTime);
            popups[num].SetActive(false);
        }
    }
}
