// Part of the small working replacement of the ZSerializer save library (its own code written from
// its callers in src/): the library's settings, a plain object the program fills at start: which
// Unity component types are saved too (with optional hooks), and the named scene groups.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZSerializer
{
    /// <summary>A Unity component type that is saved like a persistent script, through its ...ZSerializer class.</summary>
    public sealed class UnityComponentData
    {
        /// <summary>The exact component type (subclasses are not included).</summary>
        public Type Type;
        /// <summary>Called at the end of a capture with the snapshot and the component; may change the snapshot.</summary>
        public Action<Internal.ZSerializer, Component> OnSerialize;
        /// <summary>Called at the end of RestoreValues with the snapshot and the restored component.</summary>
        public Action<Internal.ZSerializer, Component> OnDeserialize;

        public UnityComponentData(Type type, Action<Internal.ZSerializer, Component> onSerialize = null, Action<Internal.ZSerializer, Component> onDeserialize = null)
        {
            Type = type;
            OnSerialize = onSerialize;
            OnDeserialize = onDeserialize;
        }
    }

    public sealed class ZSerializerSettings
    {
        /// <summary>The settings in use; replace it for a fresh start.</summary>
        public static ZSerializerSettings Instance { get; set; } = new ZSerializerSettings();

        /// <summary>Unity component types saved besides the persistent scripts; empty by default.</summary>
        public List<UnityComponentData> unityComponentDataList = new List<UnityComponentData>();

        /// <summary>Scene groups by name: the build indices that ZSerialize.LoadSceneGroup opens, the first one as the active scene.</summary>
        public Dictionary<string, int[]> sceneGroups = new Dictionary<string, int[]>();
    }
}
