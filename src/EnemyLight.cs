/*
 * Each frame sets a light's intensity by splitting a base value of 20 evenly among the enemies on
 * screen. It also shows the removeOnTutorial objects outside the tutorial and hides them during
 * it.
 */
using UnityEngine;

public class EnemyLight : MonoBehaviour
{
    public enum LightType
	{
        Default,
        Enemy,
        Lightning,
        Hit
	}

    public Light enemyLight;

    public GameObject[] removeOnTutorial;

    public LightType lightType = LightType.Default;
    private float lightValue = 20f;


    private float GetLight()
    {
        switch (lightType)
        {
            case LightType.Lightning:
                return 0f;
            case LightType.Hit:
                return 0;
        }
        return 20f;
    }



    private void Update()
    {
        float targetLight = lightValue;
        // With 4 enemies on screen the intensity becomes 20 / 4 = 5; with zero or one enemy it
        // stays at 20, which also avoids dividing by zero.
        if (Game.enemiesOnScreen > 1)
        {
            targetLight = lightValue / Game.enemiesOnScreen;
        }
        enemyLight.intensity = targetLight;

        bool showStuff = !Game.tutorial;
        foreach (var go in removeOnTutorial)
        {
            if (showStuff)
            {
                if (!go.activeInHierarchy)
                    go.SetActive(true);
            }
            else
            {
                if (go.activeInHierarchy)
                    go.SetActive(false);
            }
        }
    }
}
