/*
 * Bank slot that adds nothing to BankSlot's behavior.
 */
using UnityEngine;

public class CoinsPack : BankSlot {

}
