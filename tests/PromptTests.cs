/*
 * Queues an answer to the ENTRADA form before each AGE_PROMPT call, since the prompt blocks until
 * the form closes. A FLOAT and an INT are typed into nrValor and a STRING into txtValor; a cancel
 * gives the empty string.
 */
using AGE;
using AGENGINE_DISTRIBUTION;
using Xunit;

[Collection("AGE")]
public class PromptTests
{
    [Fact]
    public void AGE_PROMPT_returns_what_is_typed_or_empty_on_cancel()
    {
        decimal shown = 0;
        UI.ANSWER<ENTRADA>(f => { shown = f.nrValor.Value; f.nrValor.Value = 2.25m; f.btnOK.PerformClick(); });
        Assert.Equal("2.25", AGENGINE.AGE_PROMPT("FLOAT", "Spacing", "Espaçamento", 2, 0.5, 10, 1.5, false));
        // 1.5, the seventh argument, is the value the form already shows when it opens.
        Assert.Equal(1.5m, shown);

        UI.ANSWER<ENTRADA>(f => { f.nrValor.Value = 7; f.btnOK.PerformClick(); });
        Assert.Equal("7", AGENGINE.AGE_PROMPT("INT", "Linhas", "Número", 0, 1, 50, 99, false));

        UI.ANSWER<ENTRADA>(f => { f.txtValor.Text = "Talhão 1"; f.btnOK.PerformClick(); });
        Assert.Equal("Talhão 1", AGENGINE.AGE_PROMPT("STRING", "Nome", "Nome do talhão", 0, 0, 0, 0, false));

        UI.ANSWER<ENTRADA>(f => f.btnCancelar.PerformClick());
        Assert.Equal("", AGENGINE.AGE_PROMPT("FLOAT", "Spacing", "Espaçamento", 2, 0.5, 10, 1.5, false));
    }
}
