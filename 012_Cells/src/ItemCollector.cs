/*
 * Gathers file entries from lists of providers, calling EnumerateFiles on each one. The
 * three-argument CollectEntries combines the data and document providers. It keeps only entries
 * whose file timestamp is later than a cutoff, and, when a subject exists, whose modified time is
 * earlier than the subject's last retrieved time. The two-argument overload returns the document
 * entries unfiltered. AccumulateExistingFiles tolerates a failing container provided at least one
 * other container succeeds.
 */
using System;
using System.Collections;

internal sealed class ItemCollector
{
	/// <summary>    
	/// Collects the entries changed after the submission time. 
	/// </summary>    
	/// <param name="interactionProvider">The interaction provider.</param>    
	/// <param name="fileContainers">The file containers.</param>    
	/// <param name="currentSubmissionTime">The current submission time.</param>    
	public ErrorList CollectEntries(CertificateSelector interactionProvider, ChainOptions fileContainers, DateTime currentSubmissionTime)
	{
		ErrorList supportedFiles = new EnumerableWrapper();
		try
		{
			supportedFiles.AddRange(AccumulateExistingFiles(interactionProvider, fileContainers.GetDataFileProviders()));

			supportedFiles.AddRange(AccumulateExistingFiles(interactionProvider, fileContainers.GetDocumentFileProviders()));
		}
		catch (Exception e)
		{
			// Any exception from either provider list is wrapped in a new Exception with a pooled
			// message.
			throw new Exception(StringPool.Lookup(-188359852), e);
		}
		ErrorList returnValue = new EnumerableWrapper();
		DateTime current = currentSubmissionTime;
		// The cutoff is the envelope provider's timestamp when one exists; otherwise it is the
		// caller's submission time.
		if (fileContainers.GetEnvelopeFileProvider() != null)
		{
			current = fileContainers.GetEnvelopeFileProvider().ObtainTimestamp();
		}
		foreach (DatedEntry file in supportedFiles)
		{
			// Entries stamped at or before the cutoff are skipped, so an entry stamped exactly at
			// the cutoff is excluded.
			if (file.ObtainFileInformation().ObtainTimestamp().CompareTo(current) <= 0)
			{
				continue;
			}
			CertificateData envelope = interactionProvider.GetSubject();
			if (null != envelope)
			{
				// An entry modified at or after the subject's last retrieval time is dropped.
				// GetSubject is called again for every entry.
				if (file.ObtainModifiedTime().CompareTo(envelope.GetLastRetrievedTime()) >= 0)
				{
					continue;
				}
			}
			returnValue.Add(file);
		}
		return returnValue;
	}

	public ErrorList CollectEntries(CertificateSelector interactionProvider, ChainOptions fileContainers)
	{
		ErrorList supportedFiles = new EnumerableWrapper();
		try
		{
			supportedFiles.AddRange(AccumulateExistingFiles(interactionProvider, fileContainers.GetDocumentFileProviders()));
		}
		catch (Exception e)
		{
			throw new Exception(StringPool.Lookup(-188359852), e);
		}
		return supportedFiles;
	}
	private ICollection AccumulateExistingFiles(CertificateSelector interactionProvider, IList containers)
	{
		ErrorList filesNoted = new EnumerableWrapper();
		Exception exceptionNoted = null;
		bool foundSomeFiles = false;
		foreach (Command container in containers)
		{
			try
			{
				filesNoted.AddRange(container.EnumerateFiles(interactionProvider));
				foundSomeFiles = true;
			}
			catch (SourceException exception)
			{
				// Only the most recent SourceException is kept; earlier ones are replaced.
				exceptionNoted = new Exception(StringPool.Lookup(-188359873), exception);
			}
		}
		// If three containers are given and two throw, the files from the third are returned. If
		// all three throw, the last wrapped exception is thrown. An empty list returns an empty
		// collection.
		if (!foundSomeFiles && exceptionNoted != null)
		{
			throw exceptionNoted;
		}
		return filesNoted;
	}
}
