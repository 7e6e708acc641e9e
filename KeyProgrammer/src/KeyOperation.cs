/*
 * Lists the operations a key slot can be given, including none.
 */
namespace KeyProgrammer
{
    enum KeyOperation
    {
        Nothing,
        DrasaVioOtp,
        DrasaVioCR,
        YubicoOtp,
        Clear,
        ScanCode
    }
}
