/*
 * Fills a Source object from an XML string by walking its elements with a BibliographyReader and
 * copying each recognized element's text into the matching Source property. PopulateSourceFields
 * drives the outer loop. When it meets the contributor element it hands the same reader to
 * ReadContributors, which goes down through ReadContributor into either ReadPersons and ReadPerson
 * or ReadCorporate. Every helper advances that one reader instance, so the place where a helper
 * stops is where its caller's loop carries on. Element names are compared against strings returned
 * by jqq.cgza.
 */
using System.Collections.Generic;
using ZenbeMex.Bibliography;

internal static class BibliographyParser
{
    /// <summary>
    /// The source is updated in place. A property whose element does not appear keeps its existing
    /// value, and an element that appears twice leaves the value of its last occurrence. A name
    /// that matches no branch is passed over without its text being read.
    /// </summary>
    internal static void PopulateSourceFields(Source source, string xml)
    {
        BibliographyReader reader = new BibliographyReader(xml, (IDictionary<string, string>)null);
        // The loop runs while aaux, given the enclosing element's name, returns true. Each pass
        // handles at most one value or one nested contributor element.
        while (reader.aaux(jqq.cgza(1247204075)))
        {
            string name = reader.aavj();
            // A null name makes no assignment; the loop just asks aaux again.
            if (name == null)
            {
                continue;
            }
            // Every branch down to Doi stores the text from aavc unchanged as a string. Only
            // SourceType is converted, and only the contributor branch reads nested elements.
            if (name == jqq.cgza(1247277493))
            {
                source.AbbreviatedCaseNumber = reader.aavc();
            }
            else if (name == jqq.cgza(1247277457))
            {
                source.AlbumTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247277355))
            {
                source.BookTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247277323))
            {
                source.Broadcaster = reader.aavc();
            }
            else if (name == jqq.cgza(1247277233))
            {
                source.BroadcastTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247277440))
            {
                source.CaseNumber = reader.aavc();
            }
            else if (name == jqq.cgza(1247277170))
            {
                source.ChapterNumber = reader.aavc();
            }
            else if (name == jqq.cgza(1247277078))
            {
                source.City = reader.aavc();
            }
            else if (name == jqq.cgza(1247279074))
            {
                source.Comments = reader.aavc();
            }
            else if (name == jqq.cgza(1247277220))
            {
                source.ConferenceName = reader.aavc();
            }
            else if (name == jqq.cgza(1247277158))
            {
                source.CountryOrRegion = reader.aavc();
            }
            else if (name == jqq.cgza(1247279037))
            {
                source.Court = reader.aavc();
            }
            else if (name == jqq.cgza(1247278989))
            {
                source.Day = reader.aavc();
            }
            else if (name == jqq.cgza(1247277305))
            {
                source.DayAccessed = reader.aavc();
            }
            else if (name == jqq.cgza(1247277431))
            {
                source.Department = reader.aavc();
            }
            else if (name == jqq.cgza(1247277295))
            {
                source.Distributor = reader.aavc();
            }
            else if (name == jqq.cgza(1247278959))
            {
                source.Edition = reader.aavc();
            }
            else if (name == jqq.cgza(1247277059))
            {
                source.Guid = reader.aavc();
            }
            else if (name == jqq.cgza(1247277277))
            {
                source.Institution = reader.aavc();
            }
            else if (name == jqq.cgza(1247278917))
            {
                source.InternetSiteTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247279017))
            {
                source.Issue = reader.aavc();
            }
            else if (name == jqq.cgza(1247277251))
            {
                source.JournalName = reader.aavc();
            }
            else if (name == jqq.cgza(1247279096))
            {
                source.Lcid = reader.aavc();
            }
            else if (name == jqq.cgza(1247148345))
            {
                source.Medium = reader.aavc();
            }
            else if (name == jqq.cgza(1247279013))
            {
                source.Month = reader.aavc();
            }
            else if (name == jqq.cgza(1247277130))
            {
                source.MonthAccessed = reader.aavc();
            }
            else if (name == jqq.cgza(1247277118))
            {
                source.NumberVolumes = reader.aavc();
            }
            else if (name == jqq.cgza(1247278993))
            {
                source.Pages = reader.aavc();
            }
            else if (name == jqq.cgza(1247278848))
            {
                source.PatentNumber = reader.aavc();
            }
            else if (name == jqq.cgza(1247278810))
            {
                source.PeriodicalTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247278893))
            {
                source.ProductionCompany = reader.aavc();
            }
            else if (name == jqq.cgza(1247278774))
            {
                source.PublicationTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247277339))
            {
                source.Publisher = reader.aavc();
            }
            else if (name == jqq.cgza(1247278796))
            {
                source.RecordingNumber = reader.aavc();
            }
            else if (name == jqq.cgza(1247279059))
            {
                source.RefOrder = reader.aavc();
            }
            else if (name == jqq.cgza(1247279052))
            {
                source.Reporter = reader.aavc();
            }
            else if (name == jqq.cgza(1247277414))
            {
                source.ShortTitle = reader.aavc();
            }
            else if (name == jqq.cgza(1247277199))
            {
                source.StandardNumber = reader.aavc();
            }
            else if (name == jqq.cgza(1247277090))
            {
                source.StateOrProvince = reader.aavc();
            }
            else if (name == jqq.cgza(1247278937))
            {
                source.Station = reader.aavc();
            }
            else if (name == jqq.cgza(1247182919))
            {
                source.Tag = reader.aavc();
            }
            else if (name == jqq.cgza(1247278923))
            {
                source.Theater = reader.aavc();
            }
            else if (name == jqq.cgza(1247277397))
            {
                source.ThesisType = reader.aavc();
            }
            else if (name == jqq.cgza(1247084814))
            {
                source.Title = reader.aavc();
            }
            else if (name == jqq.cgza(1247108765))
            {
                source.Type = reader.aavc();
            }
            else if (name == jqq.cgza(1247278971))
            {
                source.Url = reader.aavc();
            }
            else if (name == jqq.cgza(1247146974))
            {
                source.Version = reader.aavc();
            }
            else if (name == jqq.cgza(1247278869))
            {
                source.Volume = reader.aavc();
            }
            else if (name == jqq.cgza(1247279093))
            {
                source.Year = reader.aavc();
            }
            else if (name == jqq.cgza(1247278837))
            {
                source.YearAccessed = reader.aavc();
            }
            else if (name == jqq.cgza(1247278961))
            {
                source.Doi = reader.aavc();
            }
            else if (name == jqq.cgza(1247277380))
            {
                // SourceTypeConverter.alke turns the text into a SourceType instead of storing it
                // as text; what an unrecognized string becomes is decided there.
                source.SourceType = SourceTypeConverter.alke(reader.aavc());
            }
            else if (name == jqq.cgza(1247084794))
            {
                // Entries are added to the Source's existing Contributors collection rather than
                // replacing it. ReadContributors loops under this same element name and returns
                // when aaux ends the loop.
                ReadContributors(reader, source.Contributors);
            }
        }
    }

    /// <summary>
    /// Treats each child of the contributor element as a role. The child's name must parse as a
    /// ContributorRole through RoleParser.audp, and ReadContributor reads its content. A child
    /// whose name does not parse is skipped, and a child that yields a null contributor adds
    /// nothing.
    /// </summary>
    private static void ReadContributors(BibliographyReader reader, ContributorCollection contributors)
    {
        ContributorRole role;
        while (reader.aaux(jqq.cgza(1247084794)))
        {
            if (!RoleParser.audp(reader.aavj(), out role))
            {
                continue;
            }
            Contributor contributor = ReadContributor(reader);
            if (contributor != null)
            {
                contributors.fclb(role, contributor);
            }
        }
    }

    /// <summary>
    /// Reads one role element and returns what its last recognized child produced: a
    /// PersonCollection for one child name, a Corporate for the other, or null when neither occurs.
    /// Because result is overwritten on each match, an element holding both kinds keeps only the
    /// later one.
    /// </summary>
    private static Contributor ReadContributor(BibliographyReader reader)
    {
        Contributor result = null;
        // Role elements differ in name, so the current name is captured first and given to aaux as
        // this loop's bound.
        string elementName = reader.aavj();
        while (reader.aaux(elementName))
        {
            string text = reader.aavj();
            // The first comparison uses the name that ReadPersons also loops under. The second,
            // reached only when the first fails, selects the corporate reader. Any other child
            // name is skipped.
            if (!(text == jqq.cgza(1247278751)))
            {
                if (!(text == jqq.cgza(1247278728)))
                {
                    continue;
                }
                result = ReadCorporate(reader);
            }
            else
            {
                result = ReadPersons(reader);
            }
        }
        return result;
    }

    /// <summary>
    /// Adds a Person for every child that matches the name ReadPerson loops under and ignores other
    /// children. With no matching children the result is an empty collection, not null, so
    /// ReadContributor still returns a contributor and it gets added.
    /// </summary>
    private static PersonCollection ReadPersons(BibliographyReader reader)
    {
        PersonCollection personCollection = new PersonCollection();
        while (reader.aaux(jqq.cgza(1247278751)))
        {
            if (reader.aavj() == jqq.cgza(1247278712))
            {
                personCollection.Add(ReadPerson(reader));
            }
        }
        return personCollection;
    }

    /// <summary>
    /// Builds a Person from up to three child elements. An absent part stays null, and a repeated
    /// part keeps its last value.
    /// </summary>
    private static Person ReadPerson(BibliographyReader reader)
    {
        string first = null;
        string last = null;
        string middle = null;
        while (reader.aaux(jqq.cgza(1247278712)))
        {
            string text = reader.aavj();
            if (!(text == jqq.cgza(1247195375)))
            {
                if (!(text == jqq.cgza(1247195400)))
                {
                    if (text == jqq.cgza(1247278699))
                    {
                        middle = reader.aavc();
                    }
                }
                else
                {
                    first = reader.aavc();
                }
            }
            else
            {
                last = reader.aavc();
            }
        }
        // The constructor takes the parts in last, first, middle order, not the order in which the
        // variables are declared.
        return new Person(last, first, middle);
    }

    /// <summary>
    /// The corporate contributor is only the text of the current element, read in one aavc call
    /// with no loop.
    /// </summary>
    private static Corporate ReadCorporate(BibliographyReader reader)
    {
        return new Corporate(reader.aavc());
    }
}
