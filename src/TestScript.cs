/*
 * Test buttons that overwrite stored currency totals with large fixed values and save. Coins are
 * stored as a long, diamonds and gold coins as int. Only the coin and diamond buttons then call
 * Prefs' CoinCreate or DiaCreate.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TestScript : MonoBehaviour
{
    Prefs PF;
    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    public void CoinBtn()
    {
        ObscuredPrefs.SetLong("COIN", 90000000000000000);
        ObscuredPrefs.Save();
        PF.CoinCreate();
    }

    public void DiaBtn()
    {
        ObscuredPrefs.SetInt("DIA", 99999);
        ObscuredPrefs.Save();
        PF.DiaCreate();
    }
    public void GoldCoinBtn()
    {
        ObscuredPrefs.SetInt("GOLDCOIN",9999);
        ObscuredPrefs.Save();

    }
}
