/*
 * Runs one counting round per box. Ask shows a random number from countNumberSequence, activates a
 * different random number of apples, snaps the box to its start and tweens it to x = 0. When that
 * tween ends, clicks open and OnBoxCentered fires. Clicking an apple hides it and raises
 * OnAppleClickEvent, while AppendApple shows one more. A reset move sends the box to x = 14, then
 * hides every apple and starts the next round through Ask.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class AppleBoxController : MonoBehaviour {

	[Header("References")]
    public GameObject[] apples;
    public ObjectSequence countNumberSequence;

    [Space(10)]
    [Header("Settings")]
    public float moveDuration;
    public bool canClick;

    Randomizer appleCountRandomizer, numberRandom;
    Vector3 defaultPosition;

    public Ease easeType = Ease.Linear;

    public event UnityAction OnBoxCentered;
    public event UnityAction OnAppleClickEvent;

    /// <summary>
    /// Index pe care storeaza numarul de marmuri active
    /// </summary>
    public int currentCount
    {
        get
        {
            return this.apples.Count(x => x.activeSelf);
        }
    }

	public int appleCount
    {
        get
        {
            // The box number is read from the name of the sequence's current child, so those
            // children must be named with integers or int.Parse throws.
            return int.Parse(countNumberSequence.CurrentChild.name);
        }
        private set
        {

        }
    }

    public void Start () {
        defaultPosition = transform.position;
        this.appleCountRandomizer = new Randomizer(1, this.apples.Length - 1);
        foreach(var apple in this.apples) {
            // Every apple gets its own mouse-event component, and all of them share OnAppleClick,
            // which receives the clicked apple as target.
            apple.AddComponent<MouseEventSystem>().MouseEvent += OnAppleClick;
        }
        this.numberRandom = new Randomizer(0, 2);
        this.Ask();
    }

    /// <summary>
    /// Adauga incet in cutie marmurile curente
    /// </summary>
    public void AppendApple () {
        // Takes the first hidden apple in the current shuffled order; when all are active nothing
        // changes.
        var apple = this.apples.Where(x => !x.activeSelf).FirstOrDefault();
        if (apple != null) {
            apple.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Verifica daca numarul curent la marmuri si selected index sunt la fel
    /// </summary>
    /// <returns></returns>
    public bool isGoodMatch () {
        // True when the visible apples equal the box number, e.g. 4 shown against a child named
        // "4".
        return this.currentCount == int.Parse(countNumberSequence.CurrentChild.name);
    }

    /// <summary>
    /// Muta caseta in o anumita directie
    /// </summary>
    /// <param name="position">Pozitia in care se muta</param>
    public void MoveBox (Vector3 position, bool reset = false) {
        // With reset the given target is replaced by x = 14 at the current height, and the
        // completion callback starts a new round instead of opening clicks.
        if (reset) {
            position = new Vector3(14, this.transform.position.y, 0);
        }
        transform.DOMove(position, this.moveDuration).SetEase(this.easeType).OnComplete(() => {
            this.ProccessTweenDone(reset);
        });
    }

    /// <summary>
    /// Eveneimentul de cand este apasat un marmur
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnAppleClick (GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK) {
            // Apple clicks stay ignored until the box has finished centring; AppleBoxMain also
            // clears this flag after a correct answer.
            if (canClick) {
                target.SetActive(false);
                OnAppleClickEvent?.Invoke();
            }
        }
    }

    private void Ask () {
        if (!this.numberRandom.randomRule.hasNumbersLeft()) {
            this.numberRandom.randomRule.Reset();
        }

        this.countNumberSequence.setCurrentChildIndex(this.numberRandom.getRandom());
        int askedNumber = int.Parse(this.countNumberSequence.CurrentChild.name);
        int startCount;
        do {
            // Range with ints excludes its upper bound, so with 10 apples startCount is 1 to 8;
            // redrawing until it differs from the asked number keeps a round from starting already
            // solved.
            startCount = UnityEngine.Random.Range(1, this.apples.Length - 1);
        } while (startCount == askedNumber);

        Debug.Log(startCount);
        Debug.Log("Numar pe cutie:" + askedNumber);
        // Shuffling first makes the first startCount entries, the ones switched on, a different
        // set of apples each round.
        ArrayUtils.randomize(ref this.apples);
        for (int i = 0; i < startCount; i++) {
            this.apples[i].SetActive(true);
        }
        this.transform.position = this.defaultPosition;
        MoveBox(new Vector3(0, this.transform.position.y));
    }

    /// <summary>
    /// Seteaza in mod random numarul de pe cutie si de marmuri
    /// </summary>
    private void SetAppleBoxCount () {
        ArrayUtils.randomize(ref this.apples);
        this.appleCountRandomizer.getRandom();
        for (int i = 0; i < this.appleCountRandomizer.randomRule.getLastBlock(); i++) {
            this.apples[i].SetActive(true);
        }

        Randomizer numberRandom;
        if (this.appleCountRandomizer.randomRule.getLastBlock() < 3) {
            numberRandom = new Randomizer(this.countNumberSequence.children);
        }
        else {
            numberRandom = new Randomizer(1, this.countNumberSequence.children.Length - 1, false);
        }
        do {
            numberRandom.getRandom(true);
            this.countNumberSequence.setCurrentChildIndex(numberRandom.randomRule.getLastBlock());
        }
        while (numberRandom.randomRule.getLastBlock() == int.Parse(this.countNumberSequence.CurrentChild.name));
        this.countNumberSequence.setCurrentChildIndex(numberRandom.randomRule.getLastBlock());

        this.transform.position = this.defaultPosition;
        MoveBox(new Vector3(0, this.transform.position.y));
    }

    /// <summary>
    /// Tween box done
    /// </summary>
    private void ProccessTweenDone (bool reset) {
        // Every apple is hidden before Ask, because Ask only activates apples and never clears the
        // last round's leftovers.
        if (reset) {
            foreach (var apple in this.apples) {
                apple.SetActive(false);
            }
            Ask();
        }
        else {
            canClick = true;
            this.OnBoxCentered?.Invoke();
        }
    }

    public int getActivedAppleCount () {
        return this.apples.Where(x => x.gameObject.activeSelf).Count();
    }
}
