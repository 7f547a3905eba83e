// Keeps only the ring between innerCircleRadius and outerCircleRadius around circleCentrePoint
// (texture coordinates), with edges softened over one pixel (pixelSize).
uniform vec4 ps_uniforms_vec4[4];
#define circleCentrePoint ps_uniforms_vec4[0].xy
#define pixelSize ps_uniforms_vec4[1].x
#define innerCircleRadius ps_uniforms_vec4[2].x
#define outerCircleRadius ps_uniforms_vec4[3].x
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    float d = distance(vTexCoord0.xy, circleCentrePoint);
    float ring = clamp((d - innerCircleRadius) / pixelSize + 0.5, 0.0, 1.0)
        * clamp((outerCircleRadius - d) / pixelSize + 0.5, 0.0, 1.0);
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor * ring;
}
