/*
 * Receives files from the browser as base64 text chunks through JS-invokable callbacks, and raises
 * events as each file and then the whole set arrive. StartUpload hands a reference to this object
 * to JavaScriptWrapper.UploadAll. The methods rely on this order: Prepare with the file count,
 * then for each file StartChunck, UploadChunck any number of times, and ConcludeChunck. The
 * semaphore is held from StartChunck until ConcludeChunck, so one file is assembled at a time. The
 * lock guards the buffer, the counters and the list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BraroVo.Helper;

public class UploadHandler
{
    private readonly object _chunckLock    = new();
    private readonly SemaphoreSlim _fileSemaphore = new(1);

    public List<byte[]> UploadedFilesList = new();
    public int          TotalFiles        { get; set; }
    public int          CurrentFile       { get; set; }

    private StringBuilder? currentFile;

    /// <summary>
    /// Arguments are the total count, the zero-based index and the bytes. With three files the
    /// indexes are 0, 1 and 2, and AllFilesUploaded follows the file at index 2.
    /// </summary>
    public event Action<int, int, byte[]>?  FileUploaded;
    public event Action<List<byte[]>>?      AllFilesUploaded;
    public event Action?                    ZeroFilesSelected;

    public async Task StartUpload(ElementReference inputFile, JavaScriptWrapper js)
    {
        await js.UploadAll(inputFile, DotNetObjectReference.Create(this));
    }

    [JSInvokable]
    public void Prepare(int fileCount)
    {
        lock (_chunckLock)
        {
            // A new upload starts its own count and list, so completion reports only its files.
            TotalFiles = fileCount;
            CurrentFile = 0;
            UploadedFilesList = new();
            if (fileCount == 0)
                ZeroFilesSelected?.Invoke();
        }
    }

    [JSInvokable]
    public async Task StartChunck()
    {
        // Waits until the previous file's ConcludeChunck releases, so chunks of two files never
        // mix in the one buffer.
        await _fileSemaphore.WaitAsync();

        lock (_chunckLock)
        {
            currentFile = new StringBuilder();
        }
    }

    [JSInvokable]
    public void UploadChunck(string content)
    {
        lock (_chunckLock)
        {
            // Assumes StartChunck has already created the buffer; otherwise this throws
            // NullReferenceException.
            currentFile!.Append(content);
        }
    }

    [JSInvokable]
    public void ConcludeChunck()
    {
        lock (_chunckLock)
        {
            // Chunks are joined before decoding, so a chunk need not end on a four-character
            // base64 boundary. Invalid text throws FormatException here.
            var file = Convert.FromBase64String(currentFile!.ToString());

            FileUploaded?.Invoke(TotalFiles, CurrentFile, file);
            UploadedFilesList.Add(file);

            // Completion is reported with the last file, when TotalFiles equals CurrentFile + 1;
            // then CurrentFile moves on to the next file's index.
            if (TotalFiles == CurrentFile + 1)
                AllFilesUploaded?.Invoke(UploadedFilesList);
            CurrentFile++;
        }

        _fileSemaphore.Release();
    }
}
