sealed class UShortSorter : PixelBufferReader
{
	/// <summary>
	/// Returns the k-th smallest value (k from 1 to len) and reorders arr in place. It keeps a
	/// max-heap of the k smallest values seen so far in arr[0..k). Example: [5,1,4,2] with k=2
	/// returns 2.
	/// </summary>
	private static unsafe ushort HeapSelect(ushort* arr, int len, int k)
	{
		// (k - 2) / 2 is the last parent in a heap of k elements. For k=1 it is 0 and the sift
		// does nothing.
		for (int i = (k - 2) / 2; i >= 0; --i)
		{
			SiftDown(arr, i, k);
		}

		// Each time puts the largest element among the currently visited ones to the top/front
		for (int i = k; i < len; ++i)
		{
			// Compare with the element currently in the top/front
			if (arr[i] < *arr)
			{
				*arr = arr[i];
				SiftDown(arr, 0, k);
			}
		}
		return *arr;
	}

	private static unsafe void SiftDown(ushort* arr, int parent, int n)
	{
		int largest;
		for (;;)
		{
			// Each parent has at most 2 children in a tree
			int child1 = (parent * 2) + 1; // Left child
			int child2 = child1 + 1; // Right child

			largest = parent;
			// For 2 child nodes, select the larger one
			if (child1 < n && arr[child1] > arr[largest])
			{
				largest = child1;
			}
			if (child2 < n && arr[child2] > arr[largest])
			{
				largest = child2;
			}

			if (largest == parent)
				return;

			// Swap array
			var tmp = arr[parent];
			arr[parent] = arr[largest];
			arr[largest] = tmp;

			parent = largest;
		}
	}

	// Used to obtain the "k"-th pixel value
	private static unsafe ushort QuickSelect(ushort* arr, int l, int r, int k)
	{
		// k is an absolute, zero-based index with l <= k <= r. The result is the value that would
		// sit at arr[k] after sorting.
		ushort pivot;
		for (;;)
		{
			pivot = arr[(l + r) >> 1];

			int i = l;
			int j = l;
			int n = r;
			// Three-way partition: [l,i) is below the pivot, [i,n] equals it and (n,r] is above
			// it.
			for (; j <= n;)
			{
				ushort tmp;
				if (arr[j] < pivot)
				{
					// Swap arr[j] and arr[i]
					tmp = arr[j];
					arr[j] = arr[i];
					arr[i] = tmp;
					j++;
					i++;
					continue;
				}

				if (arr[j] == pivot)
				{
					j++;
					continue;
				}

				// Swap arr[j] and arr[n]
				tmp = arr[j];
				arr[j] = arr[n];
				arr[n] = tmp;
				n--;
			}
			if (k < i)
			{
				r = i - 1;
				continue;
			}

			// k falls inside the band equal to the pivot, so the pivot is the answer.
			if (k <= n)
				break;

			l = n + 1;
		}
		return pivot;
	}
}
