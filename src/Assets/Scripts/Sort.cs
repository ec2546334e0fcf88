/*
 * Sorts storage by column 0, then column 5, then column 4 as an integer, and redraws display 0.
 */
using UnityEngine;
using System.Linq;

public class Sort : MonoBehaviour
{
    public DisplayStorage ds;

    public void Resort() {
		AF.User.user.Storage = AF.User.user.Storage.OrderBy(x => x[0]).ThenBy(x => x[5]).ThenBy(x => int.Parse(x[4])).ToList();
        ds.Display(0);
    }
}
