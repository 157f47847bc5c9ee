using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class BuildingBlockPicker : MonoBehaviour
{
    public enum SelectMethod
    {
        BagDraw,
        FilterByTag,
        SpecificBlock,
    };

    [SerializeField] private List<BuildingBlock> buildingBlocks;
    [SerializeField] private List<BuildingBlock> ignoredBlocks;
    [SerializeField] private string buildingBlockFolderPath;
    private BuildingBlock specificBlock = null;
    public UnityEngine.UI.Button randomPickButton;
    [SerializeField]
    public List<BuildingBlock> unlockableBuildingBlocks;
    Queue<BuildingBlock> bagDrawQueue = new();
    Queue<BuildingBlock> filteredBagDrawQueue;
    Dictionary<CellTag, Queue<BuildingBlock>> filteredBagDrawQueuesPerTag = new();

    SelectMethod currentMethod;
    CellTag filterTag;
    BuildingBlock lastPickedBlock;
    [HideInInspector]
    public UnityEvent<BuildingBlock> onBlockUnlock = new();
    [SerializeField] private bool randomOrder;
    [SerializeField] private bool limitBlockSet = false;
    [SerializeField] private List<BuildingBlock> limitedSet;
    public UIPopUp blockUnlockedPopUp;
    public List<BuildingBlock> BuildingBlocks
    {
        get { if (!limitBlockSet) return buildingBlocks; else return limitedSet; }
        set { if (limitBlockSet) limitedSet = value; else buildingBlocks = value; }
    }

    public bool LimitBlockSet
    {
        get => limitBlockSet;
        // Changing the active set rebuilds both the bag and the current tag queue so draws come
        // from the new set.
        set
        {
            limitBlockSet = value;
            filteredBagDrawQueuesPerTag.Clear();
            ResetBagDraw();
            ResetFilterByTagDraw();
        }
    }
    int hasPopulated = 0;
    private void Awake()
    {
        hasPopulated = 0;
        LoadBuildingBlocks();


    }
    void Start()
    {
        ResetBagDraw();

    }

    private void OnEnable()
    {
        Main.InputManager.OnSecondaryActionDown.AddListener(OnSecondaryAction);
    }

    private void OnDisable()
    {
        Main.InputManager.OnSecondaryActionDown.RemoveListener(OnSecondaryAction);
    }

    void OnSecondaryAction()
    {
        // Opens the pick when a fixed block is set or when no placement preview is shown.
        if (currentMethod == SelectMethod.SpecificBlock || !Main.BuildingBlockPlacer.PreviewEnabled) randomPickButton.onClick.Invoke();
    }

    public BuildingBlock GetNextBuildingBlock()
    {
        BuildingBlock block = GetNextBuildingBlock(currentMethod);
        lastPickedBlock = block;
        return block;
    }

    public BuildingBlock GetLastPickedBlockAgain()
    {
        // Draws a fresh block only when none has been picked yet, so later calls repeat the same
        // block.
        if (lastPickedBlock == null) lastPickedBlock = GetNextBuildingBlock();
        return lastPickedBlock;
    }

    public void SetTagFilter(CellTag tag)
    {
        currentMethod = SelectMethod.FilterByTag;
        filterTag = tag;
        ResetFilterByTagDraw();
    }

    public void SetBagDraw()
    {
        currentMethod = SelectMethod.BagDraw;
    }

    public void SetSpecificBlock(BuildingBlock _specificBlock)
    {
        currentMethod = SelectMethod.SpecificBlock;
        specificBlock = _specificBlock;
        Main.BuildingBlockPlacer.SpawnNextBlockPreview(false);
    }

    public void SetSpecificBlock(int _saveID)
    {
        // Yields null when no block has that saveID, which later makes picking in SpecificBlock
        // mode log an error and return null.
        var _specificBlock = buildingBlocks.FirstOrDefault(block => block.saveID == _saveID);
        SetSpecificBlock(_specificBlock);
    }

    public void UnLockBuildingBlock(BuildingBlock _blockToUnlock)
    {
        _blockToUnlock.unlockState = BuildingBlock.UnlockState.Unlocked;
        Main.UIPopUpManager.PopUp(blockUnlockedPopUp);
        Main.UIManager.SpawnUnLockSpinner(_blockToUnlock);
        onBlockUnlock.Invoke(_blockToUnlock);
    }

    BuildingBlock GetNextBuildingBlock(SelectMethod selectMethod)
    {
        currentMethod = selectMethod;
        BuildingBlock nextBlock = null;
        int stuckCounter = 0;
        // Loops until an unlocked block is drawn, giving up after 1000 draws; if every candidate
        // stays locked, the last locked block drawn is returned, so callers can receive a locked
        // block.
        while (nextBlock == null && stuckCounter < 1000 || (nextBlock != null && (!nextBlock.Unlocked && stuckCounter < 1000)))
        {
            stuckCounter++;
            switch (currentMethod)
            {
                case SelectMethod.BagDraw:
                    // An empty list after ignored blocks are removed refills an empty queue, so
                    // Dequeue throws rather than looping.
                    if (bagDrawQueue.Count == 0) ResetBagDraw();
                    nextBlock = bagDrawQueue.Dequeue();
                    break;

                case SelectMethod.FilterByTag:
                    // filteredBagDrawQueue is null until SetTagFilter or LimitBlockSet has run, so
                    // drawing in FilterByTag mode before that throws here. A tag that no block
                    // carries leaves the queue empty and draws the last picked block again.
                    if (filteredBagDrawQueue.Count == 0) ResetFilterByTagDraw();
                    nextBlock = filteredBagDrawQueue.Count > 0 ? filteredBagDrawQueue.Dequeue() : lastPickedBlock;
                    break;

                case SelectMethod.SpecificBlock:
                    if (specificBlock == null)
                    {
                        Debug.LogError("No specificBlock set at BlockPicker, but picking mode is set to SpecificBlock.");
                        return null;
                    }
                    nextBlock = specificBlock;
                    break;

                default:
                    Debug.LogError("Invalid selection method.");
                    return null;
            }
        }


        return nextBlock;
    }

    void ResetBagDraw()
    {
        ResetDrawQueue(BuildingBlocks, ref bagDrawQueue, true);
    }

    /// <summary>
    /// The refill from BuildingBlocks follows the active set, limitedSet or buildingBlocks
    /// depending on limitBlockSet.
    /// </summary>
    void ResetFilterByTagDraw()
    {
        // Before switching queues, the last picked block is put back at the front of the outgoing
        // queue so that tag's next draw repeats it; this only happens from the third population
        // onward, counted by hasPopulated.
        if (filteredBagDrawQueue != null && filteredBagDrawQueue.Count > 0 && lastPickedBlock != null)
        {
            BuildingBlock[] lastDraw = filteredBagDrawQueue.ToArray();
            filteredBagDrawQueue.Clear();
            if (lastPickedBlock != null && hasPopulated >= 2) filteredBagDrawQueue.Enqueue(lastPickedBlock);
            foreach (var item in lastDraw)
            {
                filteredBagDrawQueue.Enqueue(item);
            }
        }
        // Each tag keeps its own queue in filteredBagDrawQueuesPerTag, so returning to a tag
        // resumes its remaining order; only a missing or emptied queue is rebuilt.
        if (!filteredBagDrawQueuesPerTag.TryGetValue(filterTag, out Queue<BuildingBlock> filteredBlocks) || filteredBlocks == null || filteredBlocks.Count == 0)
        {
            List<BuildingBlock> filteredBlocksList = new();
            foreach (var blockType in BuildingBlocks)
            {
                if (blockType.categoryTags.Contains(filterTag) && !ignoredBlocks.Contains(blockType))
                {
                    filteredBlocksList.Add(blockType);
                }
            }
            // Sorting by priorityInPicker only shapes the draw order when randomOrder is false;
            // the shuffle in ResetDrawQueue discards it otherwise.
            filteredBlocksList = filteredBlocksList.OrderByDescending(block => block.priorityInPicker).ToList();
            ResetDrawQueue(filteredBlocksList, ref filteredBlocks, randomOrder);
            filteredBagDrawQueuesPerTag[filterTag] = filteredBlocks;
        }

        filteredBagDrawQueue = filteredBlocks;
        EnsureNoMoreThanTwoOccurrences(filteredBagDrawQueue);
        hasPopulated++;
    }

    /// <summary>
    /// Always replaces the queue through the ref parameter rather than refilling the old instance,
    /// so a queue stored elsewhere (such as in the per-tag dictionary) keeps its old contents.
    /// </summary>
    void ResetDrawQueue(List<BuildingBlock> blocks, ref Queue<BuildingBlock> queue, bool randomOrder)
    {
        List<BuildingBlock> allBlocks = new(blocks);
        foreach (var block in ignoredBlocks)
        {
            allBlocks.Remove(block);
        }

        queue = new();
        if (randomOrder)
        {
            while (allBlocks.Count > 0)
            {
                // Each step picks one of the remaining blocks uniformly and removes it, which
                // shuffles without repeats beyond duplicates already in the list.
                int cur = Random.Range(0, allBlocks.Count);
                queue.Enqueue(allBlocks[cur]);
                allBlocks.RemoveAt(cur);
            }
        }
        else
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                queue.Enqueue(allBlocks[i]);
            }
        }

        EnsureNoMoreThanTwoOccurrences(queue);
    }
    /// <summary>
    /// Keeps the first two occurrences of each item in order and drops later ones; for A,B,A,A,C
    /// the queue becomes A,B,A,C. Works in place by draining into a temporary queue and
    /// re-enqueuing.
    /// </summary>
    public void EnsureNoMoreThanTwoOccurrences<T>(Queue<T> queue)
    {
        Dictionary<T, int> occurrenceCount = new Dictionary<T, int>();
        Queue<T> filteredQueue = new Queue<T>();

        while (queue.Count > 0)
        {
            T item = queue.Dequeue();
            if (occurrenceCount.ContainsKey(item))
            {
                occurrenceCount[item]++;
            }
            else
            {
                occurrenceCount[item] = 1;
            }

            if (occurrenceCount[item] <= 2)
            {
                filteredQueue.Enqueue(item);
            }
        }

        // Re-enqueue the filtered items back into the original queue
        while (filteredQueue.Count > 0)
        {
            queue.Enqueue(filteredQueue.Dequeue());
        }
    }
    public void LoadBuildingBlocks()
    {
    }
}
