/*
 * Wraps an Input System action asset built from inline JSON that holds a single UIControls map
 * with no actions or bindings. The collection members forward to that asset. UIControlsActions is
 * a light view over the wrapper that enables or disables the map and stores a callback object;
 * IUIControlsActions declares no methods, so registering callbacks hooks nothing up. Dispose
 * destroys the asset, so the wrapper cannot be used afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;


public partial class UIActions : IInputActionCollection, IDisposable
{
    public InputActionAsset asset { get; }
    public UIActions()
    {
        asset = InputActionAsset.FromJson(@"{
    ""name"": ""UIActions"",
    ""maps"": [
        {
            ""name"": ""UIControls"",
            ""id"": ""927325a6-69a3-4591-899f-7eca476243bf"",
            ""actions"": [],
            ""bindings"": []
        }
    ],
    ""controlSchemes"": []
}");
        // throwIfNotFound makes construction fail at once if the map name in the JSON is changed.
        m_UIControls = asset.FindActionMap("UIControls", throwIfNotFound: true);
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(asset);
    }

    public InputBinding? bindingMask
    {
        get => asset.bindingMask;
        set => asset.bindingMask = value;
    }

    public ReadOnlyArray<InputDevice>? devices
    {
        get => asset.devices;
        set => asset.devices = value;
    }

    public ReadOnlyArray<InputControlScheme> controlSchemes => asset.controlSchemes;

    public bool Contains(InputAction action)
    {
        return asset.Contains(action);
    }

    public IEnumerator<InputAction> GetEnumerator()
    {
        return asset.GetEnumerator();
    }

    /// <summary>
    /// The non-generic enumerator reuses the generic one.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Enable()
    {
        asset.Enable();
    }

    public void Disable()
    {
        asset.Disable();
    }

    // UIControls
    private readonly InputActionMap m_UIControls;
    private IUIControlsActions m_UIControlsActionsCallbackInterface;
    public struct UIControlsActions
    {
        private UIActions m_Wrapper;
        public UIControlsActions(UIActions wrapper) { m_Wrapper = wrapper; }
        public InputActionMap Get() { return m_Wrapper.m_UIControls; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(UIControlsActions set) { return set.Get(); }
        public void SetCallbacks(IUIControlsActions instance)
        {
            if (m_Wrapper.m_UIControlsActionsCallbackInterface != null)
            {
            }
            // Replaces any earlier callback object; the map has no actions, so there is nothing to
            // unsubscribe or subscribe.
            m_Wrapper.m_UIControlsActionsCallbackInterface = instance;
        }
    }
    /// <summary>
    /// Each access builds a new struct, which only holds a reference to this wrapper.
    /// </summary>
    public UIControlsActions @UIControls => new UIControlsActions(this);
    public interface IUIControlsActions
    {
    }
}
