/*
 * Waits one second after start, then loads scene index 1.
 */
using System.Collections;
using UnityEngine;

public class splashscreen : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(1);
    }

    private void Update()
    {
    }
}
