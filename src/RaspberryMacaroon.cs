/*
 * Keeps a shared static count of enabled RaspberryMacaroon blocks and reports each new total
 * through JMFRelay whenever one is enabled or disabled.
 */
using UnityEngine;

public class RaspberryMacaroon : Block
{
    private void OnEnable()
    {
        TotalCount++;
        JMFRelay.onChangeRemainRaspberryMacaroon(TotalCount);
    }

    private void OnDisable()
    {
        TotalCount--;
        JMFRelay.onChangeRemainRaspberryMacaroon(TotalCount);
    }

    public static int TotalCount
    {
        get;
        private set;
    }
}
