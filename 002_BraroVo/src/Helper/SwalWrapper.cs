/*
 * Builds SweetAlert2 Swal.fire scripts as strings from C# settings, for a caller to run in the
 * browser. Each text value is encoded with JavaScriptEncoder before it goes inside single quotes.
 * When ThenDelegate is set, GenerateJavascript creates a DotNetObjectReference, so that confirming
 * the dialog calls back into Then. Then runs the delegate and releases that reference.
 */
using Microsoft.JSInterop;
using System;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace BraroVo.Helper;

public class SwalWrapper
{
    /// <summary>
    /// Holds the reference handed to the script for the Then callback. Only GenerateJavascript
    /// replaces it, and only when a delegate is set; Then disposes it.
    /// </summary>
    private DotNetObjectReference<SwalWrapper>? thisRef;

    public SwalType Type { get; set; } = SwalType.Info;
    public string? Title { get; set; }
    public string? Message { get; set; }
    public TimeSpan Duration { get; set; } = TimeSpan.Zero;
    public bool ShowCancel { get; set; }
    public string CancelText { get; set; } = "Cancelar";
    public string ConfirmText { get; set; } = "Ok";

    public string? ThenCallback { get; set; }
    public Func<Task>? ThenDelegate { get; set; }

    public SwalInputWrapper? Input { get; set; }

    /// <summary>
    /// Any value outside the five members falls back to "info".
    /// </summary>
    public static string GetSwalType(SwalType type)
    {
        return type switch
        {
            SwalType.Warning => "warning",
            SwalType.Error => "error",
            SwalType.Success => "success",
            SwalType.Info => "info",
            SwalType.Question => "question",
            _ => "info",
        };
    }

    /// <summary>
    /// Positional form of the call, with no buttons or callback. For example ("Erro", "Falhou",
    /// SwalType.Error) gives Swal.fire('Erro','Falhou','error').
    /// </summary>
    public static string CreateDialog(string title, string message, SwalType type)
    {
        return $"Swal.fire('{JsString(title)}','{JsString(message)}','{GetSwalType(type)}')";
    }

    /// <summary>
    /// Null becomes an empty string. Any other value's ToString is encoded with
    /// JavaScriptEncoder.Default, so quotes and backslashes come out as escape sequences.
    /// </summary>
    private static string JsString(object? value)
    {
        return value is null ? string.Empty : JavaScriptEncoder.Default.Encode(value.ToString() ?? string.Empty);
    }

    public (string javascriptBlock, DotNetObjectReference<SwalWrapper>?) GenerateJavascript()
    {
        var sb = new StringBuilder("Swal.fire({");
        sb.AppendLine($"title: '{JsString(Title)}',");
        sb.AppendLine($"text: '{JsString(Message)}',");
        sb.AppendLine($"icon: '{GetSwalType(Type)}',");

        // The timer is written only for a non-zero Duration, and as a quoted string. For example,
        // 3 seconds gives timer: '3000'.
        if (Duration != TimeSpan.Zero)
        {
            sb.AppendLine($"timer: '{Duration.TotalMilliseconds}',");
        }

        // bool.ToString gives "True" or "False", so it is lowercased to form a JavaScript literal.
        sb.AppendLine($"showCancelButton: {ShowCancel.ToString().ToLower()},");
        sb.AppendLine($"confirmButtonText: '{JsString(ConfirmText)}',");
        sb.AppendLine($"cancelButtonText: '{JsString(CancelText)}',");

        // Options and Attributes go through JsString, so each is emitted as a quoted string of its
        // ToString output, not as an object.
        if (Input != null)
        {
            sb.AppendLine($"input: '{Input.Type.ToString().ToLower()}',");
            sb.AppendLine($"inputPlaceholder: '{JsString(Input.Placeholder)}',");
            sb.AppendLine($"inputValue: '{JsString(Input.Value)}',");
            sb.AppendLine($"inputOptions: '{JsString(Input.Options)}',");
            sb.AppendLine($"inputAttributes: '{JsString(Input.Attributes)}',");
            sb.AppendLine($"inputClass: '{JsString(Input.Class)}',");
        }

        // Without a delegate, no reference is created, and the returned reference is whatever an
        // earlier call left in thisRef, possibly null. ThenCallback is inserted as raw JavaScript,
        // without encoding. It runs only when result.value is truthy.
        if (ThenDelegate is null)
        {
            sb.AppendLine(ThenCallback is null
                ? "});"
                : $"}}).then((result) => {{ if (result.value) {{ { ThenCallback } }} }});");

            return (sb.ToString(), thisRef);
        }

        // The script calls reference.invokeMethodAsync('Then'), so the caller must expose the
        // returned reference under the name reference. A new dialog replaces the earlier one, so
        // the earlier reference is released first.
        thisRef?.Dispose();
        thisRef = DotNetObjectReference.Create(this);
        sb.AppendLine(
            $"}}).then((result) => {{ if (result.value) {{ {ThenCallback} reference.invokeMethodAsync('Then') }} }});");

        return (sb.ToString(), thisRef);
    }

    [JSInvokable]
    public async Task Then()
    {
        // The delegate is awaited, so its errors reach the caller and the reference is disposed
        // once it has finished.
        if (ThenDelegate != null)
            await ThenDelegate();
        thisRef?.Dispose();
    }
}
