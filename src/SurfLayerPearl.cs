/*
 * Places pearl groups along the track: Awake stores each group's offset from this object and hides
 * all of them. ChooseLayer then activates up to two different groups, picked at random, at their
 * offsets plus the given base position. Reset hides them again.
 */
using UnityEngine;

public class SurfLayerPearl : MonoBehaviour
{
	public GameObject[] m_PearlsLayer;
	private Vector3[] m_LayerStartPos;
	
	private Transform[] m_PearlsLayerTransform;
	
	//This is an awake function, it will be called at the first frame. 
		void Awake()
		{
		useGUILayout = false;
			m_LayerStartPos = new Vector3[m_PearlsLayer.Length];

		m_PearlsLayerTransform = new Transform[m_PearlsLayer.Length];
			for(int i = 0; i < m_PearlsLayer.Length; i++)
			{
			m_PearlsLayerTransform[i] = m_PearlsLayer[i].transform;
			m_LayerStartPos[i] = m_PearlsLayerTransform[i].position - gameObject.transform.position;
				m_PearlsLayer[i].SetActiveRecursively(false);
			}
		}
		
	public void Reset()
	{
		for(int i = 0; i < m_PearlsLayer.Length; i++)
		{
			m_PearlsLayer[i].SetActiveRecursively(false);
		}
	}
	
		public void ChooseLayer(Vector3 basePos)
		{
		// With no groups there is nothing to show, and the random pick below would fail with an
		// empty range.
		if (m_PearlsLayer.Length == 0)
			return;
		
		for(int i = 0; i < m_PearlsLayer.Length; i++)
		{
			m_PearlsLayer[i].SetActiveRecursively(false);
		}
		
		// At most two groups, so with a single group only one is shown.
		int nb = Mathf.Min(2, m_PearlsLayer.Length);
		for(int i = 0; i < nb; i++)
		{
			// Every group was hidden just above, so this retry loop finds a hidden one as long as
			// nb stays at most the group count.
			int id = Random.Range(0,m_PearlsLayer.Length);
				//We avoid several pearls on the same position
			while(m_PearlsLayer[id].active)
				id = Random.Range(0,m_PearlsLayer.Length);
					
				m_PearlsLayer[id].SetActiveRecursively(true);
				m_PearlsLayerTransform[id].position = m_LayerStartPos[id] + basePos;
			}
		}
}
