/*
 * Spawns, moves and recycles the falling food visuals. Initialize starts the UpdateFoodFactory
 * coroutine, and each frame UpdateFood advances every live Food and queues landed ones for reuse.
 * CreateFoodAuto then turns the model's produced amount into spawns scaled by CalcFoodDispRate.
 * Taps go through CreateFoodByClick, which also adds to the model, while CreateFoodVisual only
 * draws. Every spawn goes through CreateDispFood, which keeps a fractional backlog and takes
 * queued instances before instantiating the prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FoodFactory : MonoBehaviour
{
	[SerializeField] KariKari.FoodSpeed foodSpeed;

	[SerializeField] private Food m_Food_Prefab;

    private float foodCreatePosXMin;
    private float foodCreatePosXMax;
    private float foodCreatePosYMin;
    private float foodCreatePosYMax;

	/// <summary>
	/// Fractional spawn backlog carried between calls; only its whole part is spawned.
	/// </summary>
	private float AccumeFood;

    [SerializeField] private int maxFoodDisp;

	[SerializeField] private float maxFoodProduceSpeed;
	[SerializeField] private float minFoodProduceSpeed;

	[SerializeField] private float dispRateMax;
	[SerializeField] private float dispRateMin;
	[SerializeField] private float dispDownRate;
  
	private List<Food> m_foodList = new List<Food>();
	private Queue<Food> m_reuseFoodQueue = new Queue<Food>();

	private bool isUpdateFoodCreatePos = false;

	private FoodModel Food;

	void UpdateFoodCreatePos()
    {
		if (isUpdateFoodCreatePos) return;

        // The spawn x range follows the screen aspect and is computed once: a 16:9 screen gives
        // ±1.778 × 1.03 ≈ ±1.83.
        float radio = (float)(Screen.width) / (float)(Screen.height) * 1.03f;

        foodCreatePosXMin = - radio;
        foodCreatePosXMax = radio;

		foodCreatePosYMin = 1.0f;
		foodCreatePosYMax = 1.25f;

		isUpdateFoodCreatePos = true;
    }

	public void CreateFoodByClick()
    {
		if (GameModel.Instance.Food.IsFoodLimit()) return;

        CreateDispFood(1, 1.0f);
        GameModel.Instance.Food.AddFoods(1);
    }

	public void CreateFoodVisual()
	{
		CreateDispFood(1, 1.0f);
	}

	Vector3 GetFoodCreatePosition()
	{
        UpdateFoodCreatePos();

		Vector3 createPos = new Vector3();

        createPos.x = Random.Range(foodCreatePosXMin, foodCreatePosXMax);
        createPos.y = Random.Range(foodCreatePosYMin, foodCreatePosYMax);

        return createPos;
	}

	void StoreReuseFood(Food food)
	{
		m_reuseFoodQueue.Enqueue(food);
	}

	Food LoadReuseFood()
	{
		if (m_reuseFoodQueue.Count > 0)
		{
			return m_reuseFoodQueue.Dequeue();
		}
		return null;
	}

	void CreateDispFood(int dispFoodCount, float dispFoodRate)
	{
		// Over the display cap nothing is drawn and the backlog is dropped, so it cannot burst out
		// later.
		if (m_foodList.Count > maxFoodDisp)
		{
			AccumeFood = 0;
			return;
		}

		float tempDispCount = (float)dispFoodCount * dispFoodRate;
		AccumeFood += tempDispCount;

		if( AccumeFood > maxFoodDisp )
		{
			AccumeFood = maxFoodDisp;
		}

		if (AccumeFood >= 1)
		{
			// With a rate of 0.4 per call the backlog goes 0.4, 0.8, 1.2. The third call spawns
			// one and keeps 0.2.
			for (int i = 0; i < (int)AccumeFood; ++i)
			{
				Vector3 pos = GetFoodCreatePosition();
				Food food = LoadReuseFood();

				if (food == null)
				{
					food = Instantiate(m_Food_Prefab) as Food;
				}
				if (food == null)
				{
					Debug.LogWarning("failed to instantiate Food");
					continue;
				}
				food.Initialize(this.gameObject, pos);

				m_foodList.Add(food);
			}

			AccumeFood -= (int)(AccumeFood);
		}

	}


	void UpdateFood()
	{
		// update food
        for (int i = 0; i < m_foodList.Count; ++i)
		{
			Food food = m_foodList[i];
			food.UpdatePosition();
			
			if (food.m_isReadyToDestroy)
			{
				StoreReuseFood(food);
				m_foodList.Remove(food);
				// Step back because Remove shifted the next item into index i.
				--i;
			}
		}
	}
	
	float CalcFoodDispRate()
	{
		// Normalizes produce speed into 0..1, bends it by dispDownRate and inverts it, so faster
		// production draws a smaller share. For example, min 0, max 100, speed 50 and power 2 give
		// 0.25, which inverts to 0.75; with rates 0.1..1 the result is 0.775.
		float temp = (GameModel.Instance.Food.FoodProduceSpeed - minFoodProduceSpeed) / (maxFoodProduceSpeed - minFoodProduceSpeed);
		temp = Mathf.Clamp(temp, 0, 1);
		temp = Mathf.Pow(temp, dispDownRate);
		temp = Mathf.Clamp(temp, 0, 1);
		float rate = 1 - temp;

		rate = dispRateMin + (dispRateMax - dispRateMin) * rate;

		return rate;
	}


	void CreateFoodAuto()
	{
		ulong autoFood = GameModel.Instance.Food.ProduceFood();
		
		if (autoFood > 0)
		{
			
		    int add = Mathf.FloorToInt((float)autoFood);
			float dispRate = CalcFoodDispRate();
			
		    CreateDispFood(add, dispRate);
		}
		
	}

	IEnumerator UpdateFoodFactory()
    {
        while (true)
        {
			UpdateFood();
			CreateFoodAuto();

            yield return null;
        }
    }


	public void Initialize()
	{
		Food = GameModel.Instance.Food;

		StartCoroutine("UpdateFoodFactory");

		UpdateFoodCreatePos();
		Food.ProduceFood();

		if (foodSpeed != null)
		{
			foodSpeed.Initialize();
		}
	}
}
