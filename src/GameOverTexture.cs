/*
 * Shows one of four game-over textures, chosen by the last quest in clearQuest that is cleared,
 * then fades it in from black. Start sets the texture, zeroes the colour and counters and turns on
 * updating. Update counts up per frame, not by time: it first waits, then raises brightness in
 * growing steps until it reaches 1.
 */
using UnityEngine;

public class GameOverTexture : MonoBehaviour
{
    [SerializeField]
    private Texture2D[] textureGroup;

    [SerializeField]
    private UITexture mainTexture;

    /// <summary>
    /// Quest i selects textureGroup[i + 1], and with none cleared index 0 is used, so textureGroup
    /// needs at least four entries.
    /// </summary>
    string[] clearQuest =
    {
        "Q_25",
        "Q_56",
        "Q_69"
    };

    float waitTime = 0;
    float colorValue = 0;
    bool updateOn = false;

    [SerializeField]
    private float plusValue = 0.5f;

    float addValue = 0;

    int step = 0;

    void Start()
    {
        if (QuestManager.Instance.IsClearQuest(clearQuest[2]))
        {
            mainTexture.mainTexture = textureGroup[3];
        }
        else if (QuestManager.Instance.IsClearQuest(clearQuest[1]))
        {
            mainTexture.mainTexture = textureGroup[2];
        }
        else if (QuestManager.Instance.IsClearQuest(clearQuest[0]))
        {
            mainTexture.mainTexture = textureGroup[1];
        }
        else
        {
            mainTexture.mainTexture = textureGroup[0];
        }

        waitTime = 0;
        colorValue = 0;
        addValue = 0;

        // Keeps the existing alpha and sets RGB to 0, so the image starts black.
        mainTexture.color = new Color(colorValue, colorValue, colorValue, mainTexture.color.a);

        step = 0;

        updateOn = true;
    }

    void Update()
    {
       
        if(!updateOn)
           return;
        
        if (colorValue >= 1.0f)
           return;
        
        // Grows by 0.1 each frame, so about ten frames pass before the threshold.
        waitTime += 0.1f;
        if(waitTime >= 1)
        {
            // Step 0 never resets waitTime, so addValue grows every frame: with plusValue 0.5 it
            // hits 20 after 40 frames, then resets and moves to step 1.
            if(step == 0)
            {
                addValue += plusValue;
                
                if(addValue >= 20)
                {
                    addValue = 0;
                    step = 1;
                }    
            }
            else if(step == 1)
            {
                // Step 1 resets the wait, so brightness changes about every ten frames. With
                // plusValue 0.5, addValue goes 0.5 then 1.0, so colorValue goes 0 to 0.5 to 1.5
                // and the early return stops further updates.
                waitTime = 0;
                addValue += plusValue;
                colorValue += addValue;
                mainTexture.color = new Color(colorValue, colorValue, colorValue, mainTexture.color.a);
            }
        }
    }
}
