using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>The Permutation class helps to generate all the permutations of any given sequence.</summary>
/// <remarks>Permutations are changes in the order of items, therefore how many possible
/// permutations depend very much upon how many items such division selects.</remarks>
/// <example>
/// The following is a quick explanation of what a permutation is. 
/// If there were three items (let's say A, B and C...), then the permutation 
/// of the language needed to display the appropriate things can be expressed 
/// in what is commonly termed as swapping. And example would be displayed below.
/// 
/// $perm(ABC) = { ABC, ACB, BAC, BCA, CAB, CBA }$
/// </example>
internal static class Permutation
{
    /// <summary>
    /// Provides a list of the permutations for a given sequence of 
    /// <see cref="T"/>
    /// </summary>
    /// <typeparam name="T">Sequence data type.</typeparam>
    /// <param name="items">Sequence data type list.</param>
    /// <returns>List of permutations.</returns>
    public static IEnumerable<IEnumerable<T>> Permute<T>(T[] items)
    {
        // Without a comparer, orderings follow the item positions, so equal items still produce
        // repeated orderings.
        return Permute(items, null);
    }

    /// <summary>
    /// Provides a list of permutations for a given sequence of 
    /// <see cref="T"/>, <see cref="IComparer{T}"/>
    /// </summary>
    /// <typeparam name="T">Sequence data type.</typeparam>
    /// <param name="items">Sequence data type list.</param>
    /// <param name="comparer">Comparer used for comparing items.</param>
    /// <returns>List of permutations.</returns>
    public static IEnumerable<IEnumerable<T>> Permute<T>(T[] items, IComparer<T> comparer)
    {
        // With zero items, decreasingpart starts at -2, so one empty ordering is yielded. With one
        // item, one ordering is yielded.
        int length = items.Length;

        // Build up the transformation sequence
        IntPair[] transform = new IntPair[length];
        // Each pair holds First as the key being permuted and Second as the index into items to
        // output.
        if (comparer == null)
        {
            // No comparer -> Simple 0,1,2,3,...
            for (int i = 0; i < length; i++)
                transform[i] = new IntPair(i, i);
        }
        else
        {
            // Sort the indexes according to the comparer.
            int[] comparerArray = new int[length];
            for (int i = 0; i < length; i++)
            {
                comparerArray[i] = i;
            }

            Array.Sort(comparerArray, (x, y) => comparer.Compare(items[x], items[y]));

            for (int i = 0; i < length; i++)
                transform[i] = new IntPair(i, comparerArray[i]);

            // Find out all elements that are equal to each other and set next(i) = i
            for (int i = 1; i < length; i++)
                if (comparer.Compare(items[transform[i - 1].Second], items[transform[i].Second]) == 0)
                    transform[i].First = transform[i - 1].First;
        }

        // Iterate each permutation
        while (true)
        {
            // The inner sequence reads transform lazily, and transform changes once the outer loop
            // resumes. Enumerate or copy each ordering before moving to the next.
            yield return ApplyTransform(items, transform);

            // Atempt to find the greatest decreasing sequence
            int decreasingpart = length - 2;

            // Finds the rightmost position whose key is smaller than the key after it. If there is
            // none, the keys are non-increasing and this was the last ordering.
            while (decreasingpart >= 0 && transform[decreasingpart].First >= transform[decreasingpart + 1].First)
                decreasingpart--;

            if (decreasingpart < 0)
                break;

            int greater = length - 1;
            // Finds the rightmost key greater than the pivot's. It exists because the pivot is
            // smaller than its right neighbour.
            while (greater > decreasingpart && transform[decreasingpart].First >= transform[greater].First)
                greater--;

            // Swap the items of the 'decreasingpart' and the 'greater'
            Swap(ref transform[decreasingpart], ref transform[greater]);

            // Reverses the suffix so it becomes ascending, which gives the next larger
            // arrangement. For example, 1,3,2 swaps to 2,3,1 and reverses to 2,1,3.
            Array.Reverse(transform, decreasingpart + 1, length - decreasingpart - 1);
        }
    }

    /// <summary>
    /// Provides a list of permutations for a given sequence of 
    /// <see cref="T"/>
    /// </summary>
    /// <typeparam name="T">Sequence data type.</typeparam>
    /// <param name="items">Sequence data type list.</param>
    /// <returns>List of permutations.</returns>
    public static IEnumerable<IEnumerable<T>> Permute<T>(IEnumerable<T> items)
    {
        return Permute<T>(items, null);
    }

    /// <summary>
    /// Provides a list of permutations for a given sequence of 
    /// <see cref="T"/>
    /// </summary>
    /// <typeparam name="T">Sequence data type.</typeparam>
    /// <param name="items">Sequence data type list.</param>
    /// <param name="comparer">Comparer used for comparing items.</param>
    /// <returns>List of permutations.</returns>
    public static IEnumerable<IEnumerable<T>> Permute<T>(IEnumerable<T> items, IComparer<T> comparer)
    {
        // The input is copied once, so it is enumerated a single time and later changes to it are
        // not seen.
        List<T> itemsList = new List<T>(items);
        return Permute(itemsList.ToArray(), comparer);
    }

    /// <summary>
    /// Applies the exchange transform.
    /// </summary>
    /// <typeparam name="T">Sequence data type.</typeparam>
    /// <param name="items">Sequence data type list.</param>
    /// <param name="transform">Transformation.</param>
    /// <returns>Sequence data type list.</returns>
    public static IEnumerable<T> ApplyTransform<T>(T[] items, IntPair[] transform)
    {
        for (int i = 0; i < transform.Length; i++)
            yield return items[transform[i].Second];
    }

    /// <summary>
    /// Swaps the specified values.
    /// </summary>
    /// <typeparam name="T">Any type.</typeparam>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    public static void Swap<T>(ref T x, ref T y)
    {
        T temp = x;
        x = y;
        y = temp;
    }

    /// <summary>
    /// A struct representing a pair of ints.
    /// </summary>
    public struct IntPair
    {
        /// <summary>First element of the pair.</summary>
        public int First;

        /// <summary>Second element of the pair.</summary>
        public int Second;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntPair"/> struct.
        /// </summary>
        /// <param name="first">First.</param>
        /// <param name="second">Second.</param>
        public IntPair(int first, int second)
        {
            First = first;
            Second = second;
        }
    }
}
