/*
 * Base component that forwards Unity's lifecycle messages to overridable hooks, gated by activity
 * and two per-object flags. Awake copies the update and touch flags from XMonoObjectManager and
 * registers there while the manager is valid; OnDestroy runs OnRelease and unregisters. The frame
 * hooks run only while the object is active in the hierarchy and either updates are enabled or
 * CallUpdateWhenPaused is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class XMonoObject : MonoBehaviour
{
    XGameObjectPauseProcessor pauseProcessor;

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnRelease()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnFixedUpdate()
    {
    }

    protected virtual void OnLateUpdate()
    {
    }

    protected virtual void OnTouch()
    {
    }

    protected virtual void OnBackButtonClicked()
    {
    }

    protected virtual void OnUpdatePause()
    {

    }

    protected virtual void OnUpdateResume()
    {

    }

    void Awake()
    {
        // Set first, because Active() returns false until it is true. The flags below are copied
        // directly, so an object created while updates are off starts paused without
        // OnUpdatePause.
        GameObjectValid = true;

        pauseProcessor = new XGameObjectPauseProcessor(gameObject);

        CallUpdateWhenPaused = false;

        if (XMonoObjectManager.Valid())
        {
            XMonoObjectManager.Instance.Register(this);
            updateValid = XMonoObjectManager.Instance.UpdateValid();
            touchValid = XMonoObjectManager.Instance.TouchValid();
        }

        OnAwake();
    }

    void OnDestroy()
    {
        // Runs while GameObjectValid is still true, so overrides can still use Active() and the
        // guarded methods.
        OnRelease();

        GameObjectValid = false;

        if (XMonoObjectManager.Valid())
        {
            XMonoObjectManager.Instance.Unregister(this);
        }
    }

    void Start()
    {
        if (Active())
        {
            OnStart();
        }
    }

    bool ButtonClicked()
    {
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Button>() != null)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        if (Active())
        {
            if (CallUpdateWhenPaused || UpdateValid())
            {
                OnUpdate();
            }
            // Touch ignores the update flag and CallUpdateWhenPaused; it is skipped when the
            // EventSystem's current selection carries a Button.
            if (TouchValid() && !ButtonClicked() &&
                    XInputManager.Instance.Valid())
            {
                OnTouch();
            }
            // HandleBackButton defaults to false, so Escape is ignored until it is set.
            if ((HandleBackButton && Input.GetKeyDown(KeyCode.Escape)))
            {
                OnBackButtonClicked();
            }
        }
    }

    void FixedUpdate()
    {
        if (Active())
        {
            if (CallUpdateWhenPaused || UpdateValid())
            {
                OnFixedUpdate();
            }
        }
    }

    void LateUpdate()
    {
        if (Active())
        {
            if (CallUpdateWhenPaused || UpdateValid())
            {
                OnLateUpdate();
            }
        }
    }

    public bool HandleBackButton { get; set; }

    public bool GameObjectValid { get; private set; }

    public bool CallUpdateWhenPaused { get; set; }
    #region Active

    public bool Active()
    {
        if (!GameObjectValid)
        {
            return false;
        }
        return gameObject.activeInHierarchy;
    }

    public void Active(bool active)
    {
        if (!GameObjectValid)
        {
            return;
        }
        gameObject.SetActive(active);
    }

    public bool UpdateValid()
    {
        return updateValid;
    }

    /// <summary>
    /// Hooks fire only on a change: true to false calls OnUpdatePause, false to true calls
    /// OnUpdateResume, and repeating the current value calls neither. The field is written
    /// afterwards, so OnUpdatePause still sees UpdateValid() as true.
    /// </summary>
    public void UpdateValid(bool updateValid)
    {
        if (!updateValid && this.updateValid)
        {
            OnUpdatePause();
        }
        else if (updateValid && !this.updateValid)
        {
            OnUpdateResume();
        }
        this.updateValid = updateValid;
    }

    public void UpdateValidRecursively(bool enabled)
    {
        // Used as a queue seeded with this transform: each pass takes the first entry, applies the
        // flag to every XMonoObject component on it, then appends what GetChildren returns.
        List<Transform> childTransforms = new List<Transform>();
        childTransforms.Add(transform);
        while (childTransforms.Count > 0)
        {
            Transform childTransform = childTransforms.FirstItem();
            childTransforms.RemoveFirstItem();

            XMonoObject[] xmonoObjectComponents = childTransform.GetComponents<XMonoObject>();

            if (xmonoObjectComponents != null)
            {
                foreach (XMonoObject xmonoObjectComponent in xmonoObjectComponents)
                {
                    xmonoObjectComponent.UpdateValid(enabled);
                }
            }

            childTransforms.Add(childTransform.GetChildren());
        }
    }

    public bool TouchValid()
    {
        return touchValid;
    }

    public void TouchValid(bool touchValid)
    {
        this.touchValid = touchValid;
    }
    #endregion
    bool updateValid = true;
    bool touchValid = true;

    public void Destroy()
    {
        if (GameObjectValid)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public void AttachTo(MonoBehaviour mono)
    {
        AttachTo(mono.transform);
    }

    public void AttachTo(Transform transform)
    {
        // SetParent keeps world scale by default, which changes localScale; restoring it keeps,
        // for example, scale 1 under a parent scaled by 2.
        Vector3 savedLocalScale = this.transform.localScale;
        this.transform.SetParent(transform);
        this.transform.localScale = savedLocalScale;
    }

    public void DetachFromParent()
    {
        if (GameObjectValid)
        {
            this.transform.SetParent(null);
        }
    }
}
