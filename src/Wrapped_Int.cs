/*
 * Stores an integer spread over several int slots as an alternating sum: even slots add and odd
 * slots subtract. Each write picks a random slot and adjusts it so that the sum moves by the
 * wanted amount. The value can therefore be read back without being held in any single field.
 */
using System;

[System.Serializable]
public class Wrapped_Int
{
    public int _Value
    {
        get
        {
            // Example with slots [5, 2, 0]: 5 minus 2 plus 0 gives 3.
            int result = 0;
            for (int i = 0; i < _dataArray.Length; i++)
            {
                if (i % 2 == 0)
                {
                    result += _dataArray[i];
                }
                else
                {
                    result -= _dataArray[i];
                }
            }

            return result;
        }
        set
        {
            // Adds the difference from the current sum, so the new sum equals value whichever slot
            // is chosen.
            int diff = value - _Value;
            int randomSlot = GetRandomIndex();

            AddSlotData(diff, randomSlot);
        }
    }

    private int[] _dataArray;

    /// <summary>
    /// Writes choose an index in the range from 0 up to but not including slotCount, so slotCount
    /// should be at least one.
    /// </summary>
    public Wrapped_Int(int slotCount)
    {
        _dataArray = new int[slotCount];
    }

    /// <summary>
    /// The slot's sign is flipped to match the read: with [5, 2, 0], adding 4 at index 1 gives [5,
    /// -2, 0], and the sum goes from 3 to 7.
    /// </summary>
    private void AddSlotData(int addValue, int index)
    {
        if (index % 2 == 0)
        {
            _dataArray[index] += addValue;
        }
        else
        {
            _dataArray[index] -= addValue;
        }
    }

    /// <summary>
    /// Fills the slots with random values from -100 to 99, then sets the value to 0. The sum is
    /// zero, but the slots are not.
    /// </summary>
    public void Reset()
    {
        System.Random rd = new System.Random();
        for (int i = 0; i < _dataArray.Length; i++)
        {
            _dataArray[i] = rd.Next(-100, 100);
        }

        _Value = 0;
    }

    public void Add(int addValue)
    {
        int randomSlot = GetRandomIndex();
        AddSlotData(addValue, randomSlot);
    }

    private int GetRandomIndex()
    {
        return UnityEngine.Random.Range(0, _dataArray.Length);
    }

    public void UpdateValue(int newValue)
    {
        int diff = newValue - _Value;
        Add(diff);
    }
}
