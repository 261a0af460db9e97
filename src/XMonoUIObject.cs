/*
 * On awake, makes sure the game object has a RectTransform, then resets its anchored position
 * through XVector2Helper and its local scale to one.
 */
using UnityEngine;
using UnityEngine.UI;

public class XMonoUIObject : XMonoObject
{

    public RectTransform rectTransform { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();

        rectTransform = gameObject.GetComponent<RectTransform>();

        if (rectTransform == null)
        {
            rectTransform = gameObject.AddComponent<RectTransform>();
        }

        rectTransform.anchoredPosition = XVector2Helper.Create(0.0f);

        rectTransform.localScale = Vector3.one;
    }
}
