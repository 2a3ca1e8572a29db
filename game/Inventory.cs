using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts bombs between 0 and total, and shows the count as "bombs / total" on the optional counter
/// text every frame.
/// </summary>
public class Inventory : MonoBehaviour
{
	public Text counter;

	public static Inventory instance;

	public int bomb = -1;

	public int total = 6;

	[field: SerializeField]
	public int bombs { get; private set; }

	private void Awake()
	{
		// Starts at 0 unless bomb holds a value other than -1. That value is taken as given and is
		// not capped to total.
		this.bombs = 0;
		if (this.bomb != -1)
		{
			this.bombs = this.bomb;
		}
		Inventory.instance = this;
	}

	private void Update()
	{
		if (this.counter)
		{
			this.counter.text = this.bombs + " / " + this.total;
		}
	}

	/// <summary>
	/// Adding at total and removing at 0 are ignored.
	/// </summary>
	public void AddBomb()
	{
		if (this.bombs < this.total)
		{
			this.bombs++;
		}
	}

	public void RemoveBomb()
	{
		if (this.bombs > 0)
		{
			this.bombs--;
		}
	}
}
