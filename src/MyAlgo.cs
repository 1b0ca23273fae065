/*
 * Runs two small exercises from Start: two threads that take turns logging the numbers 1 to 10,
 * odd ones on one thread and even ones on the other, and a brute-force check for whether any three
 * array entries sum to zero.
 */
using UnityEngine;
using System.Threading;

public class MyAlgo : MonoBehaviour
{

    Thread t1;
    Thread t2;
    // volatile, so each thread's loop reads the other's increment instead of a cached value.
    volatile int number = 1;

    int[] array1 = new int[] { -7, -5, 4, 5, 6 };
    int[] array2 = new int[] { -7, -3, 4, 6, 10, 15 };

    void Start()
    {
        printOddEvenUsingThread();
        Debug.Log("IsSumThreeZero(array1): " + IsSumThreeZero(array1));
        Debug.Log("IsSumThreeZero(array2): " + IsSumThreeZero(array2));
    }

    void printOddEvenUsingThread()
    {
        t1 = new Thread(printOdd);
        t2 = new Thread(printEven);
        t1.Start();
        t2.Start();
    }

    void printOdd()
    {
        // Busy-waits without sleeping: each thread spins until number has the parity it owns, logs
        // it and increments it, so the two threads alternate.
        while (number <= 10)
        {
            // number may have passed 10 since the loop's check, when the other thread printed 10.
            if (number % 2 == 1 && number <= 10)
            {
                Debug.Log("Thread 1 --> " + number);
                number++;
            }
        }
    }

    void printEven()
    {
        while (number <= 10)
        {
            if (number % 2 == 0)
            {
                Debug.Log("Thread 2 --> " + number);
                number++;
            }
        }
    }

    bool IsSumThreeZero(int[] arr)
    {
        int length = arr.Length;
        bool retValue = false;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Tries every index triple i < j < k once. With array2, -7 + -3 + 10 = 0, so the result is
        // true; no triple in array1 sums to zero, so it is false.
        for (int i = 0; i < length - 2; i++)
        {
            for (int j = i + 1; j < length - 1; j++)
            {
                for (int k = j + 1; k < length; k++)
                {
                    if (arr[i] + arr[j] + arr[k] == 0)
                    {
                        retValue = true;
                        break;
                    }
                }
                if (retValue)
                    break;
            }
            if (retValue)
                break;
        }
        // On success nothing is appended, so an empty line is logged.
        if (!retValue)
            builder.Append(" not exist ");


        Debug.Log(builder.ToString());
        return retValue;
    }



}
