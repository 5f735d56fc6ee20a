/*
 * Keeps this object on a Bone2D. Each LateUpdate copies the bone's world position and rotation
 * onto this object. The bone property looks up the Bone2D component on the serialized transform
 * and caches it until that transform changes.
 */
using UnityEngine;

namespace Anima2D
{
	public class Control : MonoBehaviour
	{
		[SerializeField]
		Transform m_BoneTransform = null;

		Bone2D m_CachedBone = null;
		
		// Use this for initialization
		void Start ()
		{
		
		}

		public Color color
		{
			get
			{
				if(m_CachedBone)
				{
					Color col = m_CachedBone.color;
					col.a = 1f;
					return col;
				}

				return Color.white;
			}
		}

		public Bone2D bone
		{
			get
			{
				// Reassigning the transform invalidates the cached component, so it is fetched
				// again below.
				if(m_CachedBone && m_BoneTransform != m_CachedBone.transform)
				{
					m_CachedBone = null;
				}

				if(!m_CachedBone && m_BoneTransform)
				{
					m_CachedBone = m_BoneTransform.GetComponent<Bone2D>();
				}

				return m_CachedBone;
			}
			set
			{
				m_BoneTransform = value.transform;
			}
		}
		
		// Update is called once per frame
		void LateUpdate ()
		{
			if(bone)
			{
				transform.position = bone.transform.position;
				transform.rotation = bone.transform.rotation;
			}
		}
	}
}
