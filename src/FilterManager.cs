/*
 * Static smoothing filters for a stream of sensor readings: XDFilter holds a float until a change
 * persists, while the two integer filters share one 30-slot history, newest first, that each call
 * shifts and then averages. Both integer filters write arrData, so using both on one stream mixes
 * their histories.
 */
using System;

public class FilterManager
{
    public static int filterCount = 0;
    public static int FILTER_N = 8;
    public static float value = 0;
    /// <summary>
    /// A differing input replaces the held value only after more than FILTER_N consecutive
    /// differing calls: with value 0 and FILTER_N 8, nine calls with 5 count 1 to 9 and the ninth
    /// returns 5, while one matching call resets the count.
    /// </summary>
    public static float XDFilter(float newValue) {
        if (value != newValue) {
            filterCount++;
            if (filterCount > FILTER_N) {
                filterCount = 0;
                value = newValue;
            }
        } else {
            filterCount = 0;
        }

        return value;
    }

    public static int OldData = 0;
    public static int[] arrData = new int[30];

    //平均滤波
    //如果采样值与 上次值相差太大，则认为是干扰造成的。传感器不动时，认为抖动的话可以使用这种方法克服。
    public static int XFAveFilter(int newData) {
        // A sign change between readings refills the whole history with the new reading.
        if (OldData * newData < 0) {
            for (int i = arrData.Length - 1; i >= 0; i--) {
                arrData[i] = newData;
            }
        }

        OldData = newData;

        updateData(newData);
        //创建新数组，并复制原始数组的值
        int[] newArr = new int[arrData.Length];
        arrData.CopyTo(newArr, 0);

        int len = newArr.Length;
        int sum = 0;
        //限幅去极值
        if ((newArr[0] - newArr[1] > FILTER_A) || (newArr[1] - newArr[0] > FILTER_A)) {
            newArr[0] = newArr[1];
        }

        // Sums slots 0 to 28, leaving out the oldest, and the integer division truncates, e.g. a
        // sum of 60 over 29 gives 2.
        for (int i = 0; i < len - 1; i++) {
            sum += newArr[i];
            newArr[i] = newArr[i + 1];
        }
         

        return sum / (len - 1); //求平均
    }

    static int FILTER_A = 1;

    public static void updateData(int newData) {
        for (int i = arrData.Length - 1; i >= 1; i--) {
            arrData[i] = arrData[i - 1];
        }
        arrData[0] = newData;
    }

    //中位平均滤波
    //方法：采一组队列去掉最大值和最小值后求平均值
    //优点：对偶然出现的脉冲性干扰，可消除由于脉冲干扰所引起的采样值偏差
    public static int ZWAvefilter(int newData) {

        updateData(newData);
         
        //创建新数组，并复制原始数组的值，排序不改变原始数组
        int[] newArr = new int[arrData.Length];
        arrData.CopyTo(newArr, 0);

        int len = newArr.Length;
        int i, j, temp;
        int sum = 0;
        // Sorting the copy leaves the history order intact.
        for (j = 0; j < len - 1; j++) {
            for (i = 0; i < len - 1 - j; i++) {
                if (newArr[i] > newArr[i + 1]) {
                    temp = newArr[i];
                    newArr[i] = newArr[i + 1];
                    newArr[i + 1] = temp;
                }
            }
        }


        // Skips the smallest and largest of the 30 values and averages the middle 28.
        for (i = 1; i < len - 1; i++) {
            sum += newArr[i];
        }

        return sum / (len - 2); //求平均
    }
     


}
