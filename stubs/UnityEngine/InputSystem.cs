// Stand-in for Unity's Input System package: joining, input values and action assets read from their JSON.
// No devices: the host sends what they would. Not the package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Only sets the flag; in the package, enabling a map also enables each of its actions.
    /// </summary>
    public class PlayerInputManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public bool joiningEnabled = true;

        public void EnableJoining() { joiningEnabled = true; }

        public void DisableJoining() { joiningEnabled = false; }

        // A device joins: while joining is on, the player prefab is instantiated and OnPlayerJoined sent to this object
        public GameObject JoinPlayer()
        {
            if (!joiningEnabled)
            {
                return null;
            }
            var player = Instantiate(playerPrefab);
            gameObject.SendMessage("OnPlayerJoined", player, SendMessageOptions.DontRequireReceiver);
            return player;
        }
    }

    public class InputValue
    {
        readonly object value;

        public InputValue(object value)
        {
            this.value = value;
        }

        public TValue Get<TValue>() where TValue : struct
        {
            return (TValue)value;
        }
    }

    public struct InputBinding
    {
    }

    public class InputDevice
    {
    }

    public struct InputControlScheme
    {
        public string name;
    }

    public class InputAction
    {
        public string name;
        public string id;
    }

    public class InputActionMap
    {
        public string name;
        public string id;
        public InputAction[] actions;

        public bool enabled { get; private set; }

        public void Enable() { enabled = true; }

        public void Disable() { enabled = false; }
    }

    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        InputBinding? bindingMask { get; set; }
        ReadOnlyArray<InputDevice>? devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection
    {
        InputActionMap[] maps;

        /// <summary>
        /// Stored only; nothing here applies these to the actions as the package does when
        /// resolving bindings.
        /// </summary>
        public InputBinding? bindingMask { get; set; }
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public ReadOnlyArray<InputControlScheme> controlSchemes { get; private set; }

        // Reads the maps, with their names, ids and actions, and the control schemes
        public static InputActionAsset FromJson(string json)
        {
            // Only names, ids and control scheme names are read; the package also reads bindings,
            // action types and the other properties of the JSON.
            var root = JsonDocument.Parse(json).RootElement;
            return new InputActionAsset
            {
                name = root.GetProperty("name").GetString(),
                maps = root.GetProperty("maps").EnumerateArray().Select(map => new InputActionMap
                {
                    name = map.GetProperty("name").GetString(),
                    id = map.GetProperty("id").GetString(),
                    actions = map.GetProperty("actions").EnumerateArray().Select(action => new InputAction
                    {
                        name = action.GetProperty("name").GetString(),
                        id = action.GetProperty("id").GetString()
                    }).ToArray()
                }).ToArray(),
                controlSchemes = new ReadOnlyArray<InputControlScheme>(root.GetProperty("controlSchemes").EnumerateArray()
                    .Select(scheme => new InputControlScheme { name = scheme.GetProperty("name").GetString() }).ToArray())
            };
        }

        /// <summary>
        /// Names and ids are compared exactly here, while the package matches map names ignoring
        /// case.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var map = maps.FirstOrDefault(m => m.name == nameOrId || m.id == nameOrId);
            if (map == null && throwIfNotFound)
            {
                throw new ArgumentException("Cannot find action map '" + nameOrId + "' in '" + name + "'");
            }
            return map;
        }

        public bool Contains(InputAction action) { return Enumerable.Contains(this, action); }

        public IEnumerator<InputAction> GetEnumerator() { return maps.SelectMany(m => m.actions).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Enable() { Array.ForEach(maps, m => m.Enable()); }

        public void Disable() { Array.ForEach(maps, m => m.Disable()); }
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IEnumerable<TValue>
    {
        readonly TValue[] array;

        public ReadOnlyArray(TValue[] array)
        {
            this.array = array;
        }

        public IEnumerator<TValue> GetEnumerator() { return ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
