/*
 * Five named integer identifiers, numbered 1 to 5 with no gaps.
 */
namespace Ipc600
{
    public enum ThName
    {
        THREAD_FORM1 = 1,
        THREAD_TEST_INJ = 2,
        THREAD_UI_TEST_INJ =3,
        THREAD_UI_TEST_FREE= 4,
        THREAD_MANAG_BOARD = 5
    }
}
