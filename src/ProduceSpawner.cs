/*
 * Keeps exactly one produce in play. Spawn destroys the previous one, instantiates the prefab at
 * spawnPoint, picks a type and then an item of that type, and subscribes to its events. Arrival is
 * forwarded through OnProduceReachedPoint, and a produce that reaches a box is destroyed. When the
 * produce raises OnWaitTimeEnd, Spawn runs again and replaces it.
 */
using EduUtils.Interface;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using UnityEngine.Events;

public class ProduceSpawner : MonoBehaviour {

    public Produce producePrefab;
    public Transform spawnPoint;

    Randomizer produceTypeRandomizer, produceVegetableRandomizer, produceFruitsRandomizer;
    public event UnityAction<bool> OnProduceReachedPoint;

    public Produce SpawnedProduce { get; private set; }

    public void Spawn() {
        if (this.SpawnedProduce != null) {
            Destroy(this.SpawnedProduce.gameObject);
        }
        this.SpawnedProduce = Instantiate(this.producePrefab, this.spawnPoint.position, Quaternion.identity);
        this.SpawnedProduce.setCurrentChildIndex(produceTypeRandomizer.getRandom(true));
        var objSequence = this.SpawnedProduce.CurrentChild.GetComponent<ObjectSequence>();
        // Type index 0 draws from the vegetable randomizer and any other index from the fruit one,
        // matching Start, which takes vegetables from the prefab's child 0 and fruits from child
        // 1.
        objSequence.setCurrentChildIndex(produceTypeRandomizer.randomRule.getLastBlock() == 0 ? produceVegetableRandomizer.getRandom(false) : produceFruitsRandomizer.getRandom(false));
        this.SpawnedProduce.Init();
        this.SpawnedProduce.DestinationReached += ProductCentered;
        // Because Spawn itself destroys the old produce, its expiring timer swaps in a fresh one
        // without any caller involved.
        this.SpawnedProduce.OnWaitTimeEnd += this.Spawn;
    }

    private void Start () {
        this.produceTypeRandomizer = new Randomizer(this.producePrefab.children);
        this.produceVegetableRandomizer = new Randomizer(this.producePrefab.transform.GetChild(0).GetComponent<ObjectSequence>().children);
        this.produceFruitsRandomizer = new Randomizer(this.producePrefab.transform.GetChild(1).GetComponent<ObjectSequence>().children);
        this.Spawn();
	}

    /// <summary>
    /// Delegate when produce hit the enf od the path
    /// </summary>
    /// <param name="isBoxPath"></param>
    /// <param name="produce"></param>
    void ProductCentered( bool isBoxPath, Produce produce ) {
        this.OnProduceReachedPoint?.Invoke(isBoxPath);
        // Listeners are told first, so ProduceSortMain can still use the clicked box before this
        // produce is destroyed.
        if (isBoxPath && produce != null) {
            Destroy(produce.gameObject);
        }
    }
}
