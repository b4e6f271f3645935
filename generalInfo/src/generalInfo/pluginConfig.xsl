<?xml version="1.0" encoding="utf-8"?>
<!-- The page of a report application: its reports, each a link that selects the report. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:param name="ParamGroup" />
  <xsl:param name="ParentId" />
  <xsl:template match="/">
    <html>
      <body>
        <h2>Reports</h2>
        <ul>
          <xsl:for-each select="Configuration/ToolsTree/tool[@parentId=$ParentId and @visible='1']">
            <li>
              <a href="LINK_ID{@id}" onclick="window.external.OnToolSelected('{@id}'); return false;"><xsl:value-of select="@name" /></a>
              <xsl:text> - </xsl:text><xsl:value-of select="@description" />
            </li>
          </xsl:for-each>
        </ul>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
