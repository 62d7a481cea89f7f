// Stand-in for Cinemachine: plain virtual cameras (lens, noise gains, priority, follow), the brain that puts the main camera on the live one, and CinemachineCore.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera { }

    public struct LensSettings
    {
        public float FieldOfView;
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        public int m_Priority = 10;
        public Transform m_Follow;
        public Vector3 m_FollowOffset = new Vector3(0f, 2f, -10f);

        internal override void EngineEnable() => CinemachineCore.Instance.cameras.Add(this);

        internal override void EngineDisable() => CinemachineCore.Instance.cameras.Remove(this);
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>(true);
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public abstract class CinemachineExtension : MonoBehaviour { }

    public class CinemachineBrain : MonoBehaviour
    {
        internal override bool UpdatedByEngine => true;

        /// <summary>
        /// Unlike Cinemachine's brain, which blends between cameras and runs body, aim and noise
        /// stages, this snaps the main camera onto the top live camera each frame, ignores the
        /// noise gains and places a followed camera at its target plus m_FollowOffset.
        /// </summary>
        internal override void EngineUpdate()
        {
            if (!(CinemachineCore.Instance.GetVirtualCamera(0) is CinemachineVirtualCamera live))
                return;
            if (live.m_Follow != null)
                live.transform.position = live.m_Follow.position + live.m_FollowOffset;
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
            Camera camera = GetComponent<Camera>();
            if (camera != null)
                camera.fieldOfView = live.m_Lens.FieldOfView;
        }
    }

    public sealed class CinemachineCore
    {
        public static CinemachineCore Instance { get; } = new CinemachineCore();

        internal readonly List<CinemachineVirtualCameraBase> cameras = new List<CinemachineVirtualCameraBase>();

        /// <summary>The active virtual cameras by priority, highest first; the newest wins a tie.</summary>
        public ICinemachineCamera GetVirtualCamera(int index)
        {
            List<CinemachineVirtualCameraBase> sorted = cameras.Where(c => c.IsAlive).Reverse().OrderByDescending(c => c.m_Priority).ToList();
            return index >= 0 && index < sorted.Count ? sorted[index] : null;
        }
    }
}

namespace Cinemachine.PostFX
{
    public class CinemachinePostProcessing : CinemachineExtension
    {
        public float m_FocusOffset;
    }
}
