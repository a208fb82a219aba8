// Stands in for the FMOD sound engine and its Unity integration (FMODUnity, FMOD.Studio). Only the
// members the scripts call are here, and no sound is played.
using System;
using UnityEngine;

namespace FMOD
{
    /// <summary>
    /// Where a sound sits in the world. Nothing is kept, as nothing is played.
    /// </summary>
    public struct ATTRIBUTES_3D
    {
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        IMMEDIATE
    }

    /// <summary>
    /// One playable sound event. Every call is accepted and does nothing.
    /// </summary>
    public struct EventInstance
    {
        public void start()
        {
        }

        public void stop(STOP_MODE mode)
        {
        }

        public void set3DAttributes(FMOD.ATTRIBUTES_3D attributes)
        {
        }

        public void setParameterValue(string name, float value)
        {
        }

        /// <summary>Frees the instance once it has stopped.</summary>
        public void release()
        {
        }
    }
}

namespace FMODUnity
{
    /// <summary>
    /// Marks a string field as the path of a sound event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static FMOD.Studio.EventInstance CreateInstance(string path)
        {
            return new FMOD.Studio.EventInstance();
        }

        public static void PlayOneShot(string path, Vector3 position)
        {
        }
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(this GameObject go)
        {
            return new FMOD.ATTRIBUTES_3D();
        }
    }
}
