using Ipc600;
using Xunit;

public class InjectorsTests
{
    // opening command of a coil: t = opening time - (slope up + boost + inrush1 + slope down)
    [Fact]
    public void CoilCommandSplitsTheOpeningTimeIntoInrush2AndHold()
    {
        Injectors inj = new Injectors();

        // t = 1000 - 350 = 650 >= inrush2 200: the whole inrush2, the rest is hold
        Injectors.CMD_COIL_INJ c = inj.CalcCommandCoilInj(1000, 200, 50, 100, 150, 50);
        Assert.Equal((200, 450), (c.t_inrush2, c.t_hold));

        // t = 450 - 350 = 100 < inrush2: a shortened inrush2 and no hold
        c = inj.CalcCommandCoilInj(450, 200, 50, 100, 150, 50);
        Assert.Equal((100, 0), (c.t_inrush2, c.t_hold));

        // t = 300 - 350 < 0: inrush2 = slope up + slope down, no hold
        c = inj.CalcCommandCoilInj(300, 200, 50, 100, 150, 50);
        Assert.Equal((100, 0), (c.t_inrush2, c.t_hold));
    }
}
