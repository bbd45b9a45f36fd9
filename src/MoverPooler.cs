using UnityEngine;
using System.Collections.Generic;
using Mover;
using Enums;

public class MoverPooler : MonoBehaviour
{
	private static MoverPooler instance;

	//Game objects uteis
	public GameObject pfbMover;
	private List<Model> moverList;
	private Vector3 initialPosition;

	void Awake()
	{
		instance = this;
		// Off-screen spot where idle movers are parked.
		initialPosition = new Vector3(-1500, 80, -4);
		GetInitialMovers();
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Every child present at Awake must carry a Mover Model; each one is marked Inactive and added
	/// to the pool.
	/// </summary>
	void GetInitialMovers()
	{
		moverList = new List<Mover.Model>();
		foreach (Transform child in transform)
		{
			Model m = child.gameObject.GetComponent<Model>();
			m.state = MoverState.Inactive;
			moverList.Add(m);
		}
	}

	/// <summary>
	/// Returns the last Inactive mover in the list, not the first. When none is free, a new one is
	/// made from the prefab, parked at the off-screen position, parented here and added, so the
	/// pool only ever grows.
	/// </summary>
	public GameObject GetInactiveMover()
	{
		//Inicializa o retorno 
		GameObject ret = null;

		//Procura por um mover com estado diferente de Active totalmente dentro da lista
		foreach (Model m in moverList)
		{
			if (m.state == MoverState.Inactive)
			{
				ret = m.gameObject;
			}
		}

		//Se não achar nenhum mover disponível, cria novo;
		if (ret == null)
		{
			ret = GameObject.Instantiate<GameObject>(pfbMover);
			ret.GetComponent<Mover.Model>().state = Enums.MoverState.Inactive;
			ret.transform.position = initialPosition;
			ret.transform.parent = transform;
			moverList.Add(ret.GetComponent<Model>());
		}
		return ret;
	}

	/// <summary>
	/// Returning a mover also clears isDead and moves it back to the parking position.
	/// </summary>
	public void SetMoverToInactive(Model m)
	{
		m.state = MoverState.Inactive;
		m.isDead = false;
		m.transform.position = initialPosition;
	}

	/// <summary>
	/// Every pooled mover other than m is reset, including ones still in use.
	/// </summary>
	public void SetAllMoversToInactiveExceptFor(Model m)
	{
		foreach (Model i in moverList)
		{
			if (i != m)
			{
				SetMoverToInactive(i);
			}
		}
	}

	public GameObject GetMover()
	{
		return null;
	}

	//Propriedades que devem retornar as váriáveis privadas
	public static MoverPooler Instance
	{
		get { return instance; }
	}
}
