/*
 * Drives OemGateway against a server at localhost:8025. A right password connects and fires the
 * connected callback once, while a wrong one throws a GatewayException carrying LastErrorMessage
 * and fires nothing. A new, unconnected gateway can still list operators. TryConnect takes its
 * password from the saved settings, where it is stored in TextCodec-encoded form.
 */
using System.Linq;
using Bridges;
using Xunit;

public class GatewayConnectionTests
{
    [Fact]
    public void ConnectsWithTheRightPasswordAndRefusesAWrongOne()
    {
        Stand.Fresh();
        var gateway = new OemGateway();
        int connected = 0;
        gateway.AddConnected(() => connected++);
        gateway.Connect(1, "engineer", "localhost", 8025);
        Assert.True(gateway.IsConnected);
        Assert.Equal(1, connected);
        Assert.True(gateway.VersionNumber() >= 501);

        var refused = Assert.Throws<GatewayException>(() => gateway.Connect(1, "wrong", "localhost", 8025));
        Assert.Contains(gateway.LastErrorMessage, refused.Message);
        Assert.False(string.IsNullOrEmpty(gateway.LastErrorMessage));
        Assert.Equal(1, connected);

        var operators = new OemGateway().GetOperatorList("localhost", 8025);
        Assert.Equal(new[] { 1 }, operators.Select(o => o.GetId()));
    }

    [Fact]
    public void TryConnectReadsTheConnectionFromTheSettingsStore()
    {
        Stand.Fresh();
        var settings = new Globals.SettingsFile();
        settings.Set(Globals.SettingsStoreBase.PasswordKey, Globals.TextCodec.Encode("engineer", true));
        settings.Save();
        Assert.True(new OemGateway().TryConnect());
    }
}
